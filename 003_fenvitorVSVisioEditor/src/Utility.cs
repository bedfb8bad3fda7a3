using System;
using System.Diagnostics;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Microsoft.Office.Interop.Visio;
using AxMicrosoft.Office.Interop.VisOcx;

namespace fenvitor.VSVisioEditor
{
    /// <summary>
    /// Helpers shared by the editor: the stencil, the resource strings, error messages and hit testing.
    /// </summary>
    public static class Utility
    {
        /// <summary>
        /// Opens the stencil docked and read-only, once: a stencil already open in the control's
        /// application is given back as it is.
        /// </summary>
        /// <param name="drawingControl">the control whose application opens the stencil</param>
        /// <param name="stencilPath">full path of the stencil file</param>
        /// <returns>the stencil document; a COMException when it cannot be opened</returns>
        public static Document OpenStencil(AxDrawingControl drawingControl, string stencilPath)
        {
            Documents documents = drawingControl.Window.Application.Documents;
            foreach (Document document in documents)
            {
                if (string.Compare(document.FullName, stencilPath, true, CultureInfo.InvariantCulture) == 0)
                {
                    return document;
                }
            }
            return documents.OpenEx(stencilPath, (short)(VisOpenSaveArgs.visOpenRO | VisOpenSaveArgs.visOpenDocked));
        }

        /// <summary>
        /// Reads a string of the package's resources
        /// </summary>
        public static string GetResourceString(string key)
        {
            return Resources.ResourceManager.GetString(key, Resources.Culture);
        }

        /// <summary>
        /// Shows the resource message of the key with the exception's text, only when Visio shows
        /// alerts (alertResponse 0).
        /// </summary>
        public static void DisplayException(string key, COMException exception, int alertResponse)
        {
            Debug.WriteLine(exception.Message);
            if (alertResponse == 0)
            {
                MessageBox.Show(GetResourceString(key) + System.Environment.NewLine + exception.Message, "",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Gives the topmost shape whose box (PinX, PinY, Width, Height) holds the page point, or null
        /// </summary>
        public static Shape GetClickedShape(AxDrawingControl drawingControl, double x, double y)
        {
            Shape clicked = null;
            foreach (Shape shape in drawingControl.Window.PageAsObj.Shapes)
            {
                // Later shapes lie above earlier ones, so the last hit wins.
                if (Math.Abs(x - shape.CellsU["PinX"].ResultIU) <= shape.CellsU["Width"].ResultIU / 2
                    && Math.Abs(y - shape.CellsU["PinY"].ResultIU) <= shape.CellsU["Height"].ResultIU / 2)
                {
                    clicked = shape;
                }
            }
            return clicked;
        }
    }
}
