using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

namespace fenvitor.VSVisioEditor
{
    /// <summary>
    /// Lets the user pick an assembly and one of its agent templates, behaviours or knowledges
    /// (classes whose base is AgentTemplate, Behaviour or Knowledge, by name)
    /// </summary>
    public class ReflectionDialog : Form
    {
        private static readonly string[] kinds = { "AgentTemplate", "Behaviour", "Knowledge" };

        private TextBox textBoxDll = new TextBox();
        private ListBox listBoxTypes = new ListBox();
        private Button buttonBrowse = new Button();
        private Button buttonOk = new Button();
        private Button buttonCancel = new Button();

        private Assembly dll = null;

        /// <summary>
        /// The listed types by name
        /// </summary>
        private Hashtable types = new Hashtable();

        public ReflectionDialog()
        {
            this.Text = "Import DLL";
            this.ClientSize = new System.Drawing.Size(360, 250);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.textBoxDll.SetBounds(12, 12, 255, 20);
            this.textBoxDll.TabIndex = 0;
            this.textBoxDll.TextChanged += new EventHandler(this.textBoxDll_TextChanged);
            this.listBoxTypes.SetBounds(12, 40, 336, 160);
            this.listBoxTypes.TabIndex = 1;
            this.buttonBrowse.SetBounds(273, 10, 75, 23);
            this.buttonBrowse.TabIndex = 2;
            this.buttonBrowse.Text = "Browse...";
            this.buttonBrowse.Click += new EventHandler(this.buttonBrowse_Click);
            this.buttonOk.SetBounds(192, 215, 75, 23);
            this.buttonOk.TabIndex = 3;
            this.buttonOk.Text = "Ok";
            this.buttonOk.DialogResult = DialogResult.OK;
            this.buttonCancel.SetBounds(273, 215, 75, 23);
            this.buttonCancel.TabIndex = 4;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.DialogResult = DialogResult.Cancel;
            this.AcceptButton = this.buttonOk;
            this.CancelButton = this.buttonCancel;
            this.Controls.AddRange(new Control[] { textBoxDll, listBoxTypes, buttonBrowse, buttonOk, buttonCancel });
        }

        /// <summary>
        /// The assembly loaded from the chosen file
        /// </summary>
        public Assembly Dll
        {
            get { return dll; }
        }

        /// <summary>
        /// [0] the base kind of the chosen type, [1] its name, [2] its behaviours (for a behaviour:
        /// its knowledges), [3] its knowledges, as space-separated names, "" when none
        /// </summary>
        public string[] ParamRef
        {
            get
            {
                Type chosen = (Type)types[listBoxTypes.SelectedItem];
                string kind = chosen.BaseType.Name;
                return new string[] { kind, chosen.Name, Names(chosen, kind == "Behaviour" ? "Knowledge" : "AgentBehaviours"),
                    Names(chosen, "AgentKnowledges") };
            }
        }

        /// <summary>
        /// "Behaviour &lt;its knowledges&gt; | &lt;behaviour name&gt;" for each behaviour of the chosen type
        /// </summary>
        public string[] ListRef
        {
            get
            {
                ArrayList list = new ArrayList();
                foreach (Type behaviour in Attributed((Type)types[listBoxTypes.SelectedItem], "AgentBehaviours"))
                    list.Add("Behaviour " + Names(behaviour, "Knowledge") + " | " + behaviour.Name);
                return (string[])list.ToArray(typeof(string));
            }
        }

        /// <summary>
        /// The types named by typeof in the type's attributes of that name
        /// </summary>
        private static ArrayList Attributed(Type type, string attribute)
        {
            ArrayList found = new ArrayList();
            foreach (CustomAttributeData data in CustomAttributeData.GetCustomAttributes(type))
            {
                string name = data.Constructor.DeclaringType.Name;
                if (name != attribute && name != attribute + "Attribute")
                    continue;
                foreach (CustomAttributeTypedArgument argument in data.ConstructorArguments)
                {
                    if (argument.Value is Type)
                        found.Add(argument.Value);
                    else if (argument.Value is ReadOnlyCollection<CustomAttributeTypedArgument>)
                        foreach (CustomAttributeTypedArgument item in (ReadOnlyCollection<CustomAttributeTypedArgument>)argument.Value)
                            found.Add(item.Value);
                }
            }
            return found;
        }

        private static string Names(Type type, string attribute)
        {
            string names = "";
            foreach (Type found in Attributed(type, attribute))
                names += (names.Length == 0 ? "" : " ") + found.Name;
            return names;
        }

        /// <summary>
        /// Loads the assembly at the typed path and lists its agent templates, behaviours and
        /// knowledges
        /// </summary>
        private void textBoxDll_TextChanged(object sender, EventArgs e)
        {
            listBoxTypes.Items.Clear();
            types.Clear();
            dll = null;
            if (!File.Exists(textBoxDll.Text))
                return;
            try
            {
                dll = Assembly.LoadFrom(textBoxDll.Text);
                foreach (Type type in dll.GetTypes())
                {
                    if (type.BaseType != null && Array.IndexOf(kinds, type.BaseType.Name) >= 0)
                    {
                        types[type.Name] = type;
                        listBoxTypes.Items.Add(type.Name);
                    }
                }
            }
            catch (BadImageFormatException)
            {
                // Not an assembly: nothing to list
                dll = null;
            }
        }

        private void buttonBrowse_Click(object sender, EventArgs e)
        {
            OpenFileDialog open = new OpenFileDialog();
            open.Filter = "Assemblies (*.dll)|*.dll";
            if (open.ShowDialog(this) == DialogResult.OK)
                textBoxDll.Text = open.FileName;
        }
    }
}
