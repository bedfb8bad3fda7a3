/*
 * A serializable holder for one read-only string, set once in the constructor and exposed through
 * TypeObject.
 */
using Microsoft.Office.Interop.Visio;
using System;
using System.Windows.Forms;
using AgentService;
using Microsoft.Office;
using System.Drawing.Text;
using System.Drawing.Imaging;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio;

namespace fenvitor.VSVisioEditor
{
    [Serializable()]
    public class ToolboxItemData
    {
        /// <summary>
        /// There is no null check, so null is stored and returned as is.
        /// </summary>
        public ToolboxItemData(string sentence)
        {
            typeObject = sentence;
        }

        public string TypeObject
        {
            get { return typeObject; }
        }

        private string typeObject;
    }
}
