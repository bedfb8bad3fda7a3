using System;
using Microsoft.Office.Interop.Visio;

namespace fenvitor.VSVisioEditor
{
    public sealed partial class EditorVisio
    {
        /// <summary>
        /// The document the sink is advised on. A reload gives the control a new document, which
        /// is advised in turn; the same document is never advised twice.
        /// </summary>
        private Document advisedDocument = null;

        /// <summary>
        /// Hooks the control's and the solution's events once and advises the sink on the loaded
        /// document for shapes added, connections added, shapes about to be deleted and the end
        /// of a deletion
        /// </summary>
        private void initializeEventSink()
        {
            if (visioEventSink == null)
            {
                visioEventSink = new EventSink(onAddObjectInfo, OnShapeConnectedInformation, onRemoveObjectInformation);
                VISIOControl.VisibleChanged += new System.EventHandler(this.onVISIOControlVisibleChanged);
                VISIOControl.MouseUpEvent += new AxMicrosoft.Office.Interop.VisOcx.EVisOcx_MouseUpEventHandler(this.onVISIOControlMouseUp);

                // Kept in a field, so the events object lives as long as the editor
                EnvDTE80.DTE2 dte = new findDTE().FindDTE2(VISIOControl.Src);
                ProjItemsEvents = ((EnvDTE80.Events2)dte.Events).ProjectItemsEvents;
                ProjItemsEvents.ItemRenamed += ProjItemsEvents_ItemRenamed;
                ProjItemsEvents.ItemRemoved += ProjItemsEvents_ItemRemoved;
            }

            if (advisedDocument == VISIOControl.Document)
                return;
            advisedDocument = VISIOControl.Document;
            foreach (VisEventCodes code in new VisEventCodes[] { VisEventCodes.visEvtShape | VisEventCodes.visEvtAdd,
                VisEventCodes.visEvtConnect | VisEventCodes.visEvtAdd, VisEventCodes.visEvtShape | VisEventCodes.visEvtDel,
                VisEventCodes.visEvtApp | VisEventCodes.visEvtNonePending })
                advisedDocument.EventList.AddAdvise((short)code, visioEventSink, "", "");
        }
    }
}
