using System;
using System.Collections.Generic;
using Microsoft.Office.Interop.Visio;

namespace fenvitor.VSVisioEditor
{
    /// <summary>
    /// Receives the drawing's events and hands each one to its EditorVisio handler
    /// </summary>
    public class EventSink : IVisEventProc
    {
        private EventHandler shapeAdded;
        private EventHandler shapeConnected;
        private EventHandler shapeRemoved;

        /// <summary>
        /// Taken before each shape is deleted, handed on in turn when the deletion is over; the
        /// deletions a handler makes wait until it returns
        /// </summary>
        private Queue<string[]> removals = new Queue<string[]>();
        private bool handing = false;

        public EventSink(EventHandler shapeAdded, EventHandler shapeConnected, EventHandler shapeRemoved)
        {
            this.shapeAdded = shapeAdded;
            this.shapeConnected = shapeConnected;
            this.shapeRemoved = shapeRemoved;
        }

        public object VisEventProc(short eventCode, object source, int eventID, int eventSeqNum, object subject, object moreInfo)
        {
            switch (eventCode)
            {
                case (short)(VisEventCodes.visEvtShape | VisEventCodes.visEvtAdd):
                    shapeAdded(subject, EventArgs.Empty);
                    break;
                case (short)(VisEventCodes.visEvtConnect | VisEventCodes.visEvtAdd):
                    // The connector is the sheet the connections come from
                    shapeConnected(((Connects)subject).FromSheet, EventArgs.Empty);
                    break;
                case (short)(VisEventCodes.visEvtShape | VisEventCodes.visEvtDel):
                    // A shape the editor renamed "del" before deleting it leaves without a trace
                    if (((Shape)subject).Name != "del")
                        removals.Enqueue(Describe((Shape)subject));
                    break;
                case (short)(VisEventCodes.visEvtApp | VisEventCodes.visEvtNonePending):
                    // Handed on once the shape is gone, so its connectors are left with one end
                    if (handing)
                        break;
                    handing = true;
                    try
                    {
                        while (removals.Count > 0)
                            shapeRemoved(removals.Dequeue(), EventArgs.Empty);
                    }
                    finally
                    {
                        handing = false;
                    }
                    break;
            }
            return null;
        }

        /// <summary>
        /// [0] the shape's Name; [1] and [3] the names, [2] and [4] the types of the shapes a
        /// connector joins (of the shape itself when it is no connector). A reference shape gives
        /// its DLL as name and no type.
        /// </summary>
        public static string[] Describe(Shape shape)
        {
            string[] param = new string[5];
            param[0] = shape.Name;
            System.Collections.ArrayList ends = new System.Collections.ArrayList();
            if (shape.Name.StartsWith("Dynamic connector"))
                foreach (Connect connect in shape.Connects)
                    ends.Add(connect.ToSheet);
            else
                ends.Add(shape);

            ReadNamedCustomProperty NamedCustomProperty = new ReadNamedCustomProperty();
            for (int i = 0; i < ends.Count && i < 2; i++)
            {
                Shape end = (Shape)ends[i];
                param[2 * i + 1] = NamedCustomProperty.ReadCustomProperty(end, "NomeOggettoUnivoco", true)
                    ?? NamedCustomProperty.ReadCustomProperty(end, "DLL", true);
                param[2 * i + 2] = NamedCustomProperty.ReadCustomProperty(end, "TypeDescription", true);
            }
            return param;
        }
    }
}
