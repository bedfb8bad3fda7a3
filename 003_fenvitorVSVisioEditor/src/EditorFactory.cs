using System;
using System.Diagnostics;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio;
using OleInterop = Microsoft.VisualStudio.OLE.Interop;

namespace fenvitor.VSVisioEditor
{
    /// <summary>
    /// This GUID is the same string used by the key binding table attribute on the package and as
    /// the command UI GUID returned from CreateEditorInstance.
    /// </summary>
    [Guid(GuidList.guidVSVisioEditorEditorFactoryString)] 
    public sealed class EditorFactory : IVsEditorFactory, IDisposable
    {
        #region Private Members

        /// <summary>
        /// Pointer to the project package factory.
        /// </summary>
        private VSVisioEditorPackage editorPackage;

        /// <summary>
        /// IServiceProvider as provided by the IDE.
        /// </summary>
        private ServiceProvider vsServiceProvider;

        #endregion 

        #region Constructor...
        public EditorFactory(VSVisioEditorPackage package)
        {
            Trace.WriteLine(string.Format(CultureInfo.CurrentCulture, "Entering {0} constructor", this.ToString()));
            this.editorPackage = package;
        }
        #endregion

        #region Dispose...
        public void Dispose()
        {
            // The provider exists only after SetSite, so Dispose before siting does nothing.
            if (this.vsServiceProvider != null)
            {
                this.vsServiceProvider.Dispose();
            }
        }
        #endregion

        #region IVsEditorFactory Members
        /// <summary>
        /// This method receives the IServiceProvider interface representing the development environment. 
        /// This interface is implemented by Visual Studio and may query an IVsEditor object from the 
        /// EditorInfo object that is passed to the method. This method is called right after the constructor 
        /// of the editor factory.
        /// </summary>
        /// <param name="psp">The IOleServiceProvider interface provided by the development environment.</param>
        /// <returns>If it succeeds, the method returns S_OK; otherwise it returns an error code.</returns>
        public int SetSite(OleInterop.IServiceProvider psp)
        {
            // The managed wrapper around the shell's provider is owned here and released in
            // Dispose.
            this.vsServiceProvider = new ServiceProvider(psp);
			return VSConstants.S_OK;
        }

        /// <summary>
        /// Valid only after SetSite. Before that the provider field is null and this call throws
        /// NullReferenceException.
        /// </summary>
        public object GetService(Type serviceType)
        {
            return this.vsServiceProvider.GetService(serviceType);
        }
        /// <summary>
        /// This method is used to request a particular type view (normally represented by GUIDs defined in VSConstants.cs). 
        /// </summary>
        /// <param name="rguidLogicalView">The GUID for the view being requested.</param>
        /// <param name="pbstrPhysicalView">The name of the view to be returned.</param>
        /// <returns>If it succeeds, the method returns S_OK; otherwise it returns an error code.</returns>
        public int MapLogicalView(ref Guid rguidLogicalView, out string pbstrPhysicalView)
        {
            // Out parameters must be assigned on every path, including the E_NOTIMPL one.
            pbstrPhysicalView = null;										// initialize out parameter

            // we support only a single physical view
            if (VSConstants.LOGVIEWID_Primary == rguidLogicalView)
                return VSConstants.S_OK;        // primary view uses NULL as pbstrPhysicalView
            else
                return VSConstants.E_NOTIMPL;	// you must return E_NOTIMPL for any unrecognized rguidLogicalView values
        }

        /// <summary>
        /// Nothing is held per factory beyond the provider, which Dispose releases.
        /// </summary>
        public int Close()
        {
            return VSConstants.S_OK;
        }
        /// <summary>
        /// CreateEditorInstance is called by the IDE when a new instance of the editor is opened and is but one of the 
        /// methods used by the IDE to request interfaces on the editor instance. When this method is called, you create an instance 
        /// of the editor and determine which of the document interfaces needs to be returned from this method.
        /// </summary>
        /// <param name="grfCreateDoc">CreateEditorFlags enumerated value indicating either CEF_OPENFILE or CEF_SILENT.</param>
        /// <param name="pszMkDocument">The name of the file to open.</param>
        /// <param name="pszPhysicalView">Name of the physical view. Only views listed in the registry and supported can be opened.</param>
        /// <param name="pvHier">Pointer to the IVsHierarchy interface.</param>
        /// <param name="itemid">Item identifier of this editor instance.</param>
        /// <param name="punkDocDataExisting">This parameter is used to determine if a document buffer (DocData object) has already been created.</param>
        /// <param name="ppunkDocView">Pointer to the IUnknown interface for the DocView object.</param>
        /// <param name="ppunkDocData">Pointer to the IUnknown interface for the DocData object.</param>
        /// <param name="pbstrEditorCaption">Caption mentioned by the editor for the doc window.</param>
        /// <param name="pguidCmdUI">Command UI Guid. This Guid is (currently) required to check shell commands that should be supported by the editor</param>
        /// <param name="pgrfCDW">Flags for CreateDocumentWindow. These flags are defined in the enumeration _VSRDTFLAGS.</param>
        /// <returns>If it succeeds, the method returns S_OK; otherwise it returns an error code.</returns>
        [SecurityPermission(SecurityAction.Demand, Flags = SecurityPermissionFlag.UnmanagedCode)]
        public int CreateEditorInstance(
            uint grfCreateDoc,
            string pszMkDocument,
            string pszPhysicalView,
            IVsHierarchy pvHier,
            uint itemid,
            System.IntPtr punkDocDataExisting,
            out System.IntPtr ppunkDocView,
            out System.IntPtr ppunkDocData,
            out string pbstrEditorCaption,
            out Guid pguidCmdUI,
            out int pgrfCDW)
        {
            Trace.WriteLine(string.Format(CultureInfo.CurrentCulture, "Entering {0} CreateEditorInstace()", this.ToString()));

            // Initialize to null
            ppunkDocView = IntPtr.Zero;
            ppunkDocData = IntPtr.Zero;
            // The same GUID as the factory, which is also the key binding table's GUID, so the
            // editor's key bindings apply in its window.
            pguidCmdUI = GuidList.guidVSVisioEditorEditorFactory;
            pgrfCDW = 0;
            pbstrEditorCaption = null;

            // Validate inputs
            if ((grfCreateDoc & (VSConstants.CEF_OPENFILE | VSConstants.CEF_SILENT)) == 0)
            {
                // At least one of CEF_OPENFILE or CEF_SILENT must be set; with neither, the
                // request is refused.
                return VSConstants.E_INVALIDARG;
            }
            // Existing document data from another editor is never reused. The shell is told it is
            // incompatible.
            if (punkDocDataExisting != IntPtr.Zero)
            {
                return VSConstants.VS_E_INCOMPATIBLEDOCDATA;
            }

            // One object serves as both DocView and DocData. Each GetIUnknownForObject call
            // returns a separately counted pointer that the shell then owns.
            EditorPaneVisio newEditor;
            // Create the Document (editor)
            newEditor = new EditorPaneVisio();
            //	The editor pane is the DocView 
            ppunkDocView = Marshal.GetIUnknownForObject(newEditor);
            //	and also the DocData 
            ppunkDocData = Marshal.GetIUnknownForObject(newEditor);
            // An empty caption adds nothing to the document window title.
            pbstrEditorCaption = "";

            return VSConstants.S_OK;                        // success
        }
        #endregion
    }
}
