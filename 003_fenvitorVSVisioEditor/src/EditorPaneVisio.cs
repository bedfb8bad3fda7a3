/*
 * Hosts the EditorVisio control as a Visual Studio document pane, connecting the shell's
 * persistence and toolbox protocols to that control. The shell opens, reloads and saves through
 * IVsPersistDocData and IPersistFileFormat. Load and Save pass the file path to EditorVisio and
 * then update the pane's own name, dirty and scribble state. Initialize rebuilds a toolbox tab of
 * diagram items. When one of those items is picked, its ToolboxItemData is unwrapped and its
 * TypeObject is handed to the editor. Disk access and diagram content are handled entirely by
 * EditorVisio; this class only tracks the name, flags and shell notifications.
 */
using System;
using System.Globalization;
using System.Runtime.InteropServices;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.OLE.Interop;
using System.Windows.Forms;
using System.Diagnostics;

namespace fenvitor.VSVisioEditor
{
    public sealed class EditorPaneVisio : WindowPane, IVsPersistDocData, IPersistFileFormat, IPersist, IVsToolboxUser
    {
        /// <summary>
        /// The only format index this pane accepts. GetCurFile reports it, InitNew rejects any
        /// other value, and SetUntitledDocPath passes it through.
        /// </summary>
        const uint          fileFormat = 0; //0 visio
        /// <summary>
        /// Current document path. Load sets it from a non-null argument, and Save sets it when
        /// fRemember is non-zero. SaveDocData may append the extension to it.
        /// </summary>
        string              fileName;
        bool                isDirty;
        bool                loading;
        /// <summary>
        /// Guards CanEditFile against re-entry while a QueryEditFiles call is still running, for
        /// example when the shell pumps messages during a checkout prompt.
        /// </summary>
        bool                gettingCheckoutStatus;
        /// <summary>
        /// True only while Save is writing. SaveCompleted reads it and reports S_FALSE if the shell
        /// calls it during a write.
        /// </summary>
        bool                noScribbleMode;
        const string        fileExtension = ".vsd";

        EditorVisio edVisio;

        //-------------------drag&drop entities----------------------------------
        OleDataObject       dataOleAgent;
        /// <summary>
        /// Each toolbox entry keeps its own data object for the pane's lifetime, so that the
        /// instance handed to IVsToolbox.AddItem stays referenced.
        /// </summary>
        OleDataObject       dataOleBehaviour;
        OleDataObject       dataOleKnowledge;
        OleDataObject       dataOleConnector;
        OleDataObject       dataOleReflection;

        /// <summary>
        /// Name of the toolbox tab that Initialize clears and repopulates. The same string is used
        /// for removal and for every AddItem call.
        /// </summary>
        static readonly string CategoryTab = "AgentService Platform";
        /// <summary>
        /// Separator used by GetFormatList between the filter's description and pattern parts.
        /// </summary>
        const char endLine = '\n';
      
        /// <summary>
        /// No service provider is passed to the base class here, so every GetService call in this
        /// class depends on the services the pane receives once the shell sites it.
        /// </summary>
        public EditorPaneVisio()
            : base(null)
        {
            PrivateInit();
        }

        void PrivateInit()
        {
            isDirty = false;
            noScribbleMode = false;
            loading = false;
            gettingCheckoutStatus = false;

            dataOleAgent = null;
            dataOleBehaviour = null;
            dataOleKnowledge = null;
            dataOleConnector = null;

            // The editor control exists from construction, so the Window property can return it
            // before Initialize runs. AllowDrop lets it accept dragged items.
            edVisio = new EditorVisio();
            edVisio.AllowDrop=true;
        }

        /// <summary>
        /// Runs after siting, when GetService can reach the toolbox. Every item is created the same
        /// way: load a bitmap from the executable's folder, fill a TBXITEMINFO, attach a
        /// ToolboxItemData to a data object, and add it to the tab.
        /// </summary>
        protected override void Initialize()
        {
            dataOleAgent = new OleDataObject();
            dataOleBehaviour = new OleDataObject();
            dataOleKnowledge = new OleDataObject();
            dataOleConnector = new OleDataObject();
            dataOleReflection = new OleDataObject();
            
            IVsToolbox toolbox = GetService(typeof(Microsoft.VisualStudio.Shell.Interop.IVsToolbox))
                                        as IVsToolbox;
            // Clearing the tab first keeps repeated initialization from stacking duplicate entries
            // under the same category.
            toolbox.RemoveTab(CategoryTab);
            // Define the tasks required to create a toolbox item:
            //      1. Create a bitmap icon to install as the item's icon (and passed back by QueryDataObject)
            string startupPath = System.Windows.Forms.Application.StartupPath;
            System.Drawing.Bitmap toolboxBitmap = new System.Drawing.Bitmap(System.IO.Path.Combine(startupPath, "Agent.bmp"));
            IntPtr hIcon = toolboxBitmap.GetHicon();

            //      2. Create the toolbox item info
            TBXITEMINFO[] itemInfo = new TBXITEMINFO[1];
            itemInfo[0].bstrText = "Agent";

            // The icons folder sits in StartupPath like the bitmap above.
            System.Drawing.Bitmap bmpAgent = new System.Drawing.Bitmap(System.IO.Path.Combine(startupPath, "icons", "agent.bmp"));
            // GetHbitmap composites the bitmap over gray, so transparent areas show gray in the
            // toolbox.
            itemInfo[0].hBmp = bmpAgent.GetHbitmap(System.Drawing.Color.Gray);
            // TBXIF_DONTPERSIST keeps the toolbox from saving these items across sessions;
            // Initialize recreates them every time.
            itemInfo[0].dwFlags = (uint)__TBXITEMINFOFLAGS.TBXIF_DONTPERSIST;

            //      3. And add it to the Toolbox
            dataOleAgent.SetData(typeof(ToolboxItemData), new ToolboxItemData(itemInfo[0].bstrText));
            toolbox.AddItem(dataOleAgent, itemInfo, CategoryTab);

            /*Behaviour*/
            System.Drawing.Bitmap toolboxBitmapBehaviour = new System.Drawing.Bitmap(System.IO.Path.Combine(startupPath, "Behaviour.bmp"));
            IntPtr hIconBehaviour = toolboxBitmapBehaviour.GetHicon();

            //      2. Create the toolbox item info
            TBXITEMINFO[] itemInfoBehaviour = new TBXITEMINFO[1];
            itemInfoBehaviour[0].bstrText = "Behaviour";

            System.Drawing.Bitmap bmpBehaviour = new System.Drawing.Bitmap(System.IO.Path.Combine(startupPath, "icons", "behaviour.bmp"));
            itemInfoBehaviour[0].hBmp = bmpBehaviour.GetHbitmap(System.Drawing.Color.Gray);
            itemInfoBehaviour[0].dwFlags = (uint)__TBXITEMINFOFLAGS.TBXIF_DONTPERSIST;

            //      3. Finally, add it to the Toolbox
            dataOleBehaviour.SetData(typeof(ToolboxItemData), new ToolboxItemData(itemInfoBehaviour[0].bstrText));
            toolbox.AddItem(dataOleBehaviour, itemInfoBehaviour, CategoryTab);

            /*Knowledge*/
            System.Drawing.Bitmap toolboxBitmapKnowledge = new System.Drawing.Bitmap(System.IO.Path.Combine(startupPath, "Knowledge.bmp"));
            IntPtr hIconKnowledge = toolboxBitmapKnowledge.GetHicon();

            //      2. Create the toolbox item info
            TBXITEMINFO[] itemInfoKnowledge = new TBXITEMINFO[1];
            itemInfoKnowledge[0].bstrText = "Knowledge";

            System.Drawing.Bitmap bmpKnowledge = new System.Drawing.Bitmap(System.IO.Path.Combine(startupPath, "icons", "knowledge.bmp"));
            itemInfoKnowledge[0].hBmp = bmpKnowledge.GetHbitmap(System.Drawing.Color.Gray);
            itemInfoKnowledge[0].dwFlags = (uint)__TBXITEMINFOFLAGS.TBXIF_DONTPERSIST;

            //      3. And add it to the Toolbox
            dataOleKnowledge.SetData(typeof(ToolboxItemData), new ToolboxItemData(itemInfoKnowledge[0].bstrText));
            toolbox.AddItem(dataOleKnowledge, itemInfoKnowledge, CategoryTab);

            /*Dynamic arrow*/
            // Prepare the toolbox item
            TBXITEMINFO[] itemInfoConnector = new TBXITEMINFO[1];
            itemInfoConnector[0].bstrText = "Connector";

            System.Drawing.Bitmap bmpConnector = new System.Drawing.Bitmap(System.IO.Path.Combine(startupPath, "icons", "connector.bmp"));
            itemInfoConnector[0].hBmp = bmpConnector.GetHbitmap(System.Drawing.Color.Gray);
            itemInfoConnector[0].dwFlags = (uint)__TBXITEMINFOFLAGS.TBXIF_DONTPERSIST;

            // Add it to the Toolbox
            dataOleConnector.SetData(typeof(ToolboxItemData), new ToolboxItemData("Dynamic connector"));
            toolbox.AddItem(dataOleConnector, itemInfoConnector, CategoryTab);

            /*Importing a DLL*/
            // Prepare the toolbox item
            TBXITEMINFO[] itemInfoDll = new TBXITEMINFO[1];

            System.Drawing.Bitmap bmpDll = new System.Drawing.Bitmap(System.IO.Path.Combine(startupPath, "icons", "dll.bmp"));
            itemInfoDll[0].bstrText = "Import DLL";
            itemInfoDll[0].hBmp = bmpDll.GetHbitmap(System.Drawing.Color.Gray);
            itemInfoDll[0].dwFlags = (uint)__TBXITEMINFOFLAGS.TBXIF_DONTPERSIST;

            // Add it to the Toolbox
            dataOleReflection.SetData(typeof(ToolboxItemData), new ToolboxItemData("Reflection"));
            toolbox.AddItem(dataOleReflection, itemInfoDll, CategoryTab);
          
        }
        public override IWin32Window Window
        {
            get
            {
                // The shell hosts this control as the pane's UI.
                return edVisio;
            }
        }

        /// <summary>
        /// The editor is disposed once and the field is cleared so it is not disposed again.
        /// base.Dispose sits in finally, so base cleanup still runs if the editor's disposal
        /// throws.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (disposing)
                {
                    if (edVisio != null)
                    {
                        edVisio.Dispose();
                        edVisio = null;
                    }
                    // Suppress finalization.
                    GC.SuppressFinalize(this);
                }
            }
            finally
            {
                base.Dispose(disposing);
            }
        }


        #region IPersist
        int IPersist.GetClassID(out Guid pClassID)
        {            
            // Every class-ID query routes here, including IPersistFileFormat.GetClassID and
            // IVsPersistDocData.GetGuidEditorType. All of them return the editor factory's GUID.
            pClassID = GuidList.guidVSVisioEditorEditorFactory;
            return VSConstants.S_OK;
        }
        #endregion

        #region IPersistFileFormat

        int IPersistFileFormat.GetClassID(out Guid pClassID)
        {
            ((IPersist)this).GetClassID(out pClassID);
            return VSConstants.S_OK;
        }

        int IPersistFileFormat.GetCurFile(out string ppszFilename, out uint pnFormatIndex)
        {
            pnFormatIndex = fileFormat;
            ppszFilename = this.fileName;
            return VSConstants.S_OK;
        }

        int IPersistFileFormat.GetFormatList(out string ppszFormatList)
        {
            // With ".vsd" and '\n' this produces "Test Editor (*.vsd)\n*.vsd\n\n": a description
            // line, a pattern line, and a trailing separator that ends the list.
            ppszFormatList = string.Format(CultureInfo.CurrentCulture, "Test Editor (*{0}){1}*{0}{1}{1}", EditorPaneVisio.fileExtension, EditorPaneVisio.endLine);
            return VSConstants.S_OK;
        }

        int IPersistFileFormat.SaveCompleted(string pszFilename)
        {
            // S_FALSE while a write is in progress, S_OK otherwise.
            if (noScribbleMode == true)
                return VSConstants.S_FALSE;
            else
                return VSConstants.S_OK;
        }

        int IPersistFileFormat.InitNew(uint nFormatIndex)
        {
            // Any index other than 0 throws instead of returning an HRESULT.
            if (nFormatIndex != fileFormat)
                throw new System.ArgumentException(Resources.ExceptionMessageFormat); ;

            this.isDirty = false;
            return VSConstants.S_OK;
        }

        int IPersistFileFormat.IsDirty(out int pfIsDirty)
        {
            // Converts the bool to the 0/1 integer the interface expects.
            if (isDirty == true)
                pfIsDirty = 1;
            else
                pfIsDirty = 0;

            return VSConstants.S_OK;
        }

        int IPersistFileFormat.Load(string pszFilename, uint grfMode, int fReadOnly)
        {            
            // A null path is accepted only as a reload of an existing, non-empty name. With no
            // name yet there is nothing to reload, so it throws.
            if ((null == pszFilename) && ((null == this.fileName) || (this.fileName.Length == 0)))
                throw new ArgumentNullException("pszFilename");

            int hr = VSConstants.S_OK;
            this.loading = true;
            try
            {
                bool pseudoLoad = false;

                // A null path means reload: the stored name is kept and the same file is read
                // again.
                if (null == pszFilename)
                    pseudoLoad = true;

                // Set the wait cursor
                IVsUIShell uiShell = (IVsUIShell)GetService(typeof(SVsUIShell));
                if (null != uiShell)
                    uiShell.SetWaitCursor();

                //pszFilename was reopened
                if (false == pseudoLoad)
                    this.fileName = pszFilename;
                
                // By this point fileName is non-null. It is either the new path or the previously
                // stored one.
                edVisio.OnLoadVisio(this.fileName);

                // Dirty is cleared and the running document table is notified only after a
                // successful load. If OnLoadVisio throws, both steps are skipped, but finally
                // still clears loading.
                this.isDirty = false;

                // When Load is given an empty string, fileName becomes "" and NotifyDocChanged
                // returns without touching the running document table.
                NotifyDocChanged();
            }
            finally
            {
                this.loading = false;
            }
            return hr;
        }

        int IPersistFileFormat.Save(string pszFilename, int fRemember, uint nFormatIndex)
        {
            // The flag is set before any work and cleared in finally, so SaveCompleted sees
            // S_FALSE only during this write, even if the write throws.
            noScribbleMode = true;
            try
            {  
                // Save As adopts the new name before writing, so later reloads and saves use it;
                // Save Copy As (fRemember 0) writes the copy and keeps the current name.
                if (fRemember != 0)
                    this.fileName = pszFilename;

                // Always writes to the path passed in. For Save Copy As this is the copy's path,
                // not fileName.
                edVisio.OnSaveVisio(pszFilename);
            }
            catch (Exception)
            {
                // Rethrowing with a bare throw keeps the original stack trace for the shell.
                throw;
            }
            finally
            {
                noScribbleMode = false;
            }
            return VSConstants.S_OK;
        }
        #endregion

        #region IVsPersistDocData
        int IVsPersistDocData.Close()
        {
            // Disposes the editor but leaves the field set. Dispose(bool) later sees it as
            // non-null and calls Dispose on it again.
            if (edVisio != null)
                edVisio.Dispose();
            return VSConstants.S_OK;
        }

        int IVsPersistDocData.GetGuidEditorType(out Guid pClassID)
        {
            return ((IPersistFileFormat)this).GetClassID(out pClassID);
        }

        int IVsPersistDocData.IsDocDataDirty(out int pfDirty)
        {
            return ((IPersistFileFormat)this).IsDirty(out pfDirty);
        }

        int IVsPersistDocData.IsDocDataReloadable(out int pfReloadable)
        {
            // Always reports reloadable, so the shell may call ReloadDocData, which reloads from
            // the stored fileName.
            pfReloadable = 1;
            return VSConstants.S_OK;
        }

        int IVsPersistDocData.LoadDocData(string pszMkDocument)
        {
            // Mode 0 and not read-only. Load uses only the path argument.
            return ((IPersistFileFormat)this).Load(pszMkDocument, 0, 0);
        }

        int IVsPersistDocData.OnRegisterDocData(uint docCookie, IVsHierarchy pHierNew, uint itemidNew)
        {
            return VSConstants.S_OK;
        }

        int IVsPersistDocData.ReloadDocData(uint grfFlags)
        {
            // A null path makes Load reuse fileName. grfFlags arrives as grfMode, which Load does
            // not examine.
            return ((IPersistFileFormat)this).Load(null, grfFlags, 0);
        }

        int IVsPersistDocData.RenameDocData(uint grfAttribs, IVsHierarchy pHierNew, uint itemidNew, string pszMkDocumentNew)
        {
            // Acknowledges the rename without updating fileName, so later saves and reloads still
            // use the old path.
            return VSConstants.S_OK;
        }
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1303:DoNotPassLiteralsAsLocalizedParameters")]
        int IVsPersistDocData.SaveDocData(VSSAVEFLAGS dwSave, out string pbstrMkDocumentNew, out int pfSaveCanceled)
        {
            pbstrMkDocumentNew = null;
            pfSaveCanceled = 0;
            int hr = VSConstants.S_OK;

            // Regular save and Save Copy As first check with source control or read-only handling.
            // Save As and silent save go straight to the shell.
            switch (dwSave)
            {
                case VSSAVEFLAGS.VSSAVE_Save:
                case VSSAVEFLAGS.VSSAVE_SaveCopyAs:
                {
                    IVsQueryEditQuerySave2 queryEditQuerySave = (IVsQueryEditQuerySave2)GetService(typeof(SVsQueryEditQuerySave));
                    uint result;
                    // QuerySaveFile can check out or make writable the current file before
                    // anything is written. Its result picks one of the four branches below.
                    hr = queryEditQuerySave.QuerySaveFile(this.fileName,
                                                          0,
                                                          null,
                                                          out result);

                    if (ErrorHandler.Failed(hr))
                        return hr;

                    switch ((tagVSQuerySaveResult)result)
                    {
                        case tagVSQuerySaveResult.QSR_NoSave_Cancel:
                            // ~0 sets all bits, a non-zero value that tells the caller the save
                            // was cancelled.
                            pfSaveCanceled = ~0;
                            break;

                        case tagVSQuerySaveResult.QSR_SaveOK:
                        {
                            IVsUIShell uiShell = (IVsUIShell)GetService(typeof(SVsUIShell));
                            // The shell runs the actual save and calls back into
                            // IPersistFileFormat.Save on this object, which then calls
                            // EditorVisio.OnSaveVisio.
                            hr = uiShell.SaveDocDataToFile(dwSave,
                                                           this,
                                                           this.fileName,
                                                           out pbstrMkDocumentNew,
                                                           out pfSaveCanceled);

                            if (ErrorHandler.Failed(hr))
                                return hr;
                            break;
                        }

                        case tagVSQuerySaveResult.QSR_ForceSaveAs:
                        {
                            IVsUIShell uiShell = (IVsUIShell)GetService(typeof(SVsUIShell));
                            // The save is switched to Save As so the user chooses a new location,
                            // for example when the current file cannot be written.
                            hr = uiShell.SaveDocDataToFile(VSSAVEFLAGS.VSSAVE_SaveAs,
                                                           this,
                                                           this.fileName,
                                                           out pbstrMkDocumentNew,
                                                           out pfSaveCanceled);

                            if (ErrorHandler.Failed(hr))
                                return hr;
                        }
                        break;

                        case tagVSQuerySaveResult.QSR_NoSave_Continue:
                            // Nothing is written, but the save is not reported as cancelled.
                            break;

                        default:
                            // An unexpected QuerySaveFile result is raised as a COMException, not
                            // returned as an HRESULT.
                            throw new COMException(Resources.ExceptionMessageQEQS);
                    }
                }
                break;

                case VSSAVEFLAGS.VSSAVE_SaveAs:
                case VSSAVEFLAGS.VSSAVE_SilentSave:
                {
                    // Case-insensitive check. "diagram" becomes "diagram.vsd", "Plan.VSD" stays as
                    // it is, and "plan.txt" becomes "plan.txt.vsd".
                    if( String.Compare(EditorPaneVisio.fileExtension, System.IO.Path.GetExtension(this.fileName), true, CultureInfo.CurrentCulture) != 0 )
                        this.fileName += EditorPaneVisio.fileExtension;
                    
                    IVsUIShell uiShell = (IVsUIShell)GetService(typeof(SVsUIShell));
                    hr = uiShell.SaveDocDataToFile(dwSave, this, this.fileName, out pbstrMkDocumentNew, out pfSaveCanceled);
                    if (ErrorHandler.Failed(hr))
                        return hr;
                    break;
                }
                default:
                    throw new ArgumentException(Resources.ExceptionMessageSaveFlag);
            }
            return VSConstants.S_OK;
        }

        int IVsPersistDocData.SetUntitledDocPath(string pszDocDataPath)
        {
            // The untitled path is ignored. The document is just reset as new in format 0.
            return ((IPersistFileFormat)this).InitNew(fileFormat);
        }
        #endregion


        #region IVsToolboxUser
        int IVsToolboxUser.IsSupported(Microsoft.VisualStudio.OLE.Interop.IDataObject pDO)
        {
            // Wraps the shell's data object so the WinForms-style GetDataPresent check can look
            // for ToolboxItemData.
            OleDataObject dataObj = new OleDataObject(pDO);
            // Accepts any data object that carries ToolboxItemData, not just the items this pane
            // added. Everything else gets S_FALSE.
            if (dataObj.GetDataPresent(typeof(ToolboxItemData)))
                return VSConstants.S_OK;
            else
                return VSConstants.S_FALSE;
        }

        int IVsToolboxUser.ItemPicked(Microsoft.VisualStudio.OLE.Interop.IDataObject pDO)
        {
            OleDataObject dataObj = new OleDataObject(pDO);
            if (dataObj.GetDataPresent(typeof(ToolboxItemData)))
            {
                Trace.WriteLine("MyToolboxItemData selected from the toolbox");
                ToolboxItemData toolboxItemData = 
                        (ToolboxItemData)dataObj.GetData(typeof(ToolboxItemData));

                // The editor gets the item's TypeObject. S_OK is returned whether or not the data
                // object carried ToolboxItemData.
                edVisio.OnObjectButtonClicked(toolboxItemData.TypeObject);
            }
            return VSConstants.S_OK;
        }
        #endregion


        //Checks the checkout status of the document
        private bool CanEditFile()
        {
            // A nested call made while a query is running gets false immediately, without querying
            // again.
            if (true == this.gettingCheckoutStatus)
                return false;

            try
            {
                this.gettingCheckoutStatus = true;

                IVsQueryEditQuerySave2 queryEditQuerySave = (IVsQueryEditQuerySave2)GetService(typeof(SVsQueryEditQuerySave));

                // Now call the QueryEdit method to find the edit status of this file
                string[] documents = new string[] { this.fileName };
                uint result, outFlags;
                // Asks the shell whether this single file can be edited. Depending on source
                // control and read-only state, this may check it out or prompt the user.
                int hr = queryEditQuerySave.QueryEditFiles(
                        0,                                  // Flags
                        1,                                  // Number of elements in the array
                        documents,                        // Files to edit
                        null,                               // Input flags
                        null,                               // Input array of VSQEQS_FILE_ATTRIBUTE_DATA
                        out result,                         // result of the checkout
                        out outFlags                        // Additional flags
                        );
                // True only when the call succeeded and the result is QER_EditOK. Failed HRESULTs
                // and every other result fall through to false.
                if (ErrorHandler.Succeeded(hr) && (result == (uint)tagVSQueryEditResult.QER_EditOK))
                {
                    //It is now safe to edit the file
                    return true;
                }
            }
            finally
            {
                // The guard is cleared in finally, so an exception from the query does not lock
                // out later checks.
                this.gettingCheckoutStatus = false;
            }

            return false;
        }

        private void NotifyDocChanged()
        {
            // No name means no entry in the running document table to notify.
            if (this.fileName.Length == 0)
                return;
            // Make sure the modified file gets reloaded next time it is opened
            IVsRunningDocumentTable docTableService = (IVsRunningDocumentTable)GetService(typeof(SVsRunningDocumentTable));

            uint docCookie;
            IVsHierarchy hier;
            uint itemId;
            IntPtr docDataNew = System.IntPtr.Zero;

            //Locks the opened document using FindAndLockDocument of the IVsRunningDocumentTable interface.
            int hr = docTableService.FindAndLockDocument(
                (uint)_VSRDTFLAGS.RDT_ReadLock,
                this.fileName,
                out hier,
                out itemId,
                out docDataNew,
                out docCookie
                );
            // A failed lookup throws here, before any unlock, because no read lock was taken.
            ErrorHandler.ThrowOnFailure(hr);

            //now ready to notify
            hr = docTableService.NotifyDocumentChanged(docCookie, (uint)__VSRDTATTRIB.RDTA_DocDataReloaded);
            // The read lock is released before the notification's result is checked, so it is
            // freed even when that result is a failure.
            docTableService.UnlockDocument((uint)_VSRDTFLAGS.RDT_ReadLock, docCookie);
            // The document data comes back with a reference of its own.
            if (docDataNew != IntPtr.Zero)
                Marshal.Release(docDataNew);

            // A failed notification is raised only after the lock and pointer have been released.
            ErrorHandler.ThrowOnFailure(hr);
        }
    }
}
