// Part of the stand-in for Visual Studio (devenv): the shell's service provider and the services the editor asks it for.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Windows.Forms;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Shell.Interop;
using IOleDataObject = Microsoft.VisualStudio.OLE.Interop.IDataObject;
using IOleServiceProvider = Microsoft.VisualStudio.OLE.Interop.IServiceProvider;

namespace Devenv
{
    // Hands a service out as one of the shell's interfaces: a call goes to the service's method of the same
    // name and parameter types; a method the service lacks answers E_NOTIMPL.
    class ComServer : RealProxy
    {
        readonly object service;

        ComServer(Type iface, object service) : base(iface) { this.service = service; }

        public static object Serve(Type iface, object service) { return new ComServer(iface, service).GetTransparentProxy(); }

        public override IMessage Invoke(IMessage msg)
        {
            IMethodCallMessage call = (IMethodCallMessage)msg;
            ParameterInfo[] parameters = call.MethodBase.GetParameters();
            object[] args = call.Args;
            for (int i = 0; i < args.Length; i++)
                if (args[i] == null && parameters[i].ParameterType.IsByRef && parameters[i].ParameterType.GetElementType().IsValueType)
                    args[i] = Activator.CreateInstance(parameters[i].ParameterType.GetElementType());
            MethodInfo method = service.GetType().GetMethod(call.MethodName, parameters.Select(p => p.ParameterType).ToArray());
            if (method == null)
                return new ReturnMessage(VSConstants.E_NOTIMPL, args, args.Length, call.LogicalCallContext, call);
            try
            {
                object result = method.Invoke(service, args);
                return new ReturnMessage(result, args, args.Length, call.LogicalCallContext, call);
            }
            catch (TargetInvocationException e)
            {
                return new ReturnMessage(e.InnerException, call);
            }
        }
    }

    class IdeServices : IOleServiceProvider
    {
        readonly Dictionary<Guid, object> services = new Dictionary<Guid, object>();

        // A service is found by its service GUID and by its interface's IID.
        public void Add(Type serviceType, Type iface, object service)
        {
            object served = ComServer.Serve(iface, service);
            services[serviceType.GUID] = served;
            services[iface.GUID] = served;
        }

        public int QueryService(ref Guid guidService, ref Guid riid, out IntPtr ppvObject)
        {
            object service;
            ppvObject = IntPtr.Zero;
            if (!services.TryGetValue(guidService, out service))
                return unchecked((int)0x80004002); // E_NOINTERFACE
            // riid is not looked at: the caller always gets the service's IUnknown, whereas the
            // Visual Studio shell's provider hands back the interface that riid names.
            ppvObject = Marshal.GetIUnknownForObject(service);
            return VSConstants.S_OK;
        }
    }

    class RegisterEditors
    {
        public readonly Dictionary<Guid, IVsEditorFactory> Factories = new Dictionary<Guid, IVsEditorFactory>();
        readonly IOleServiceProvider site;

        public RegisterEditors(IOleServiceProvider site) { this.site = site; }

        // The shell sites a factory when it is registered.
        public int RegisterEditor(ref Guid rguidEditor, IVsEditorFactory pVsPF, out uint pdwCookie)
        {
            Factories[rguidEditor] = pVsPF;
            pdwCookie = (uint)Factories.Count;
            return pVsPF.SetSite(site);
        }
    }

    class ToolboxItem
    {
        public string Tab;
        public string Text;
        public IOleDataObject Data;
    }

    class Toolbox
    {
        public readonly List<string> Tabs = new List<string>();
        public readonly List<ToolboxItem> Items = new List<ToolboxItem>();

        public int AddTab(string lpszTabName)
        {
            if (!Tabs.Contains(lpszTabName))
                Tabs.Add(lpszTabName);
            return VSConstants.S_OK;
        }

        public int RemoveTab(string lpszTabName)
        {
            Tabs.Remove(lpszTabName);
            Items.RemoveAll(i => i.Tab == lpszTabName);
            return VSConstants.S_OK;
        }

        public int AddItem(IOleDataObject pDO, TBXITEMINFO[] ptif, string lpszTab)
        {
            AddTab(lpszTab);
            Items.Add(new ToolboxItem { Tab = lpszTab, Text = ptif[0].bstrText, Data = pDO });
            return VSConstants.S_OK;
        }
    }

    class UIShell
    {
        // The name the user gives in the Save As dialog (the saveas gesture); null keeps the proposed one.
        public string SaveAsName;

        public int SetWaitCursor()
        {
            Cursor.Current = Cursors.WaitCursor;
            return VSConstants.S_OK;
        }

        // Save writes under the document's name; Save As and Save Copy As under the name chosen in the dialog.
        public int SaveDocDataToFile(VSSAVEFLAGS grfSave, object pPersistFile, string pszUntitledPath, out string pbstrDocumentNew, out int pfCanceled)
        {
            bool asked = grfSave == VSSAVEFLAGS.VSSAVE_SaveAs || grfSave == VSSAVEFLAGS.VSSAVE_SaveCopyAs;
            string path = asked && SaveAsName != null ? SaveAsName : pszUntitledPath;
            IPersistFileFormat file = (IPersistFileFormat)pPersistFile;
            int hr = file.Save(path, grfSave == VSSAVEFLAGS.VSSAVE_SaveCopyAs ? 0 : 1, 0);
            if (ErrorHandler.Succeeded(hr))
                file.SaveCompleted(path);
            pbstrDocumentNew = path;
            // No dialog is shown, so a save is never reported as cancelled, unlike the shell,
            // where the user can cancel Save As.
            pfCanceled = 0;
            return hr;
        }
    }

    class RunningDocumentTable
    {
        class Entry
        {
            public string Moniker;
            public IVsHierarchy Hierarchy;
            public uint ItemId;
            public object DocData;
            public uint Locks;
        }

        readonly Dictionary<uint, Entry> documents = new Dictionary<uint, Entry>();
        uint lastCookie;

        public int RegisterAndLockDocument(uint grfRDTLockType, string pszMkDocument, IVsHierarchy pHier, uint itemid, IntPtr punkDocData, out uint pdwCookie)
        {
            pdwCookie = ++lastCookie;
            documents[pdwCookie] = new Entry { Moniker = pszMkDocument, Hierarchy = pHier, ItemId = itemid, DocData = Marshal.GetObjectForIUnknown(punkDocData), Locks = 1 };
            return VSConstants.S_OK;
        }

        public int FindAndLockDocument(uint dwRDTLockType, string pszMkDocument, out IVsHierarchy ppHier, out uint pitemid, out IntPtr ppunkDocData, out uint pdwCookie)
        {
            ppHier = null;
            pitemid = 0;
            ppunkDocData = IntPtr.Zero;
            pdwCookie = 0;
            foreach (KeyValuePair<uint, Entry> document in documents)
            {
                if (!string.Equals(document.Value.Moniker, pszMkDocument, StringComparison.OrdinalIgnoreCase))
                    continue;
                // dwRDTLockType is ignored and every find adds a lock, while Visual Studio takes
                // no lock when RDT_NoLock is passed.
                document.Value.Locks++;
                ppHier = document.Value.Hierarchy;
                pitemid = document.Value.ItemId;
                ppunkDocData = Marshal.GetIUnknownForObject(document.Value.DocData);
                pdwCookie = document.Key;
                return VSConstants.S_OK;
            }
            return VSConstants.S_FALSE;
        }

        // No one listens to the table's events here: a change is only checked against the open documents.
        public int NotifyDocumentChanged(uint docCookie, uint grfDocChanged)
        {
            return documents.ContainsKey(docCookie) ? VSConstants.S_OK : VSConstants.E_INVALIDARG;
        }

        public int UnlockDocument(uint grfRDTLockType, uint dwCookie)
        {
            Entry entry;
            if (!documents.TryGetValue(dwCookie, out entry))
                return VSConstants.E_INVALIDARG;
            if (--entry.Locks == 0)
                documents.Remove(dwCookie);
            return VSConstants.S_OK;
        }
    }

    // No source control here: every file may be edited and saved.
    class QueryEditQuerySave
    {
        public int QueryEditFiles(uint rgfQueryEdit, int cFiles, string[] rgpszMkDocuments, uint[] rgrgf, VSQEQS_FILE_ATTRIBUTE_DATA[] rgFileInfo, out uint pfEditVerdict, out uint prgfMoreInfo)
        {
            pfEditVerdict = (uint)tagVSQueryEditResult.QER_EditOK;
            prgfMoreInfo = 0;
            return VSConstants.S_OK;
        }

        public int QuerySaveFile(string pszMkDocument, uint rgf, VSQEQS_FILE_ATTRIBUTE_DATA[] pFileInfo, out uint pdwQSResult)
        {
            pdwQSResult = (uint)tagVSQuerySaveResult.QSR_SaveOK;
            return VSConstants.S_OK;
        }
    }
}
