/*
 * A Windows Forms dialog asks the user for a name for one Visio shape and cleans out a fixed set
 * of punctuation and spaces. On Ok it checks the cleaned name against the "NomeOggettoUnivoco"
 * custom property of the other shapes on the page. If the name is free, it writes that property on
 * the target shape. The three-argument constructor supplies the shape and page that the Ok handler
 * relies on.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Office.Interop.Visio;

namespace fenvitor.VSVisioEditor
{
    public class SettingNameObject : Form
    {
        /// <summary>
        /// Every control is a direct child of the form, and groupBox1 is added last, so it sits
        /// behind the labels and text boxes that lie inside its bounds.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SettingNameObject));
            this.type = new System.Windows.Forms.Label();
            this.Nome = new System.Windows.Forms.Label();
            this.ButtonOk = new System.Windows.Forms.Button();
            this.textBoxTipo = new System.Windows.Forms.TextBox();
            this.textBoxNome = new System.Windows.Forms.TextBox();
            this.Attenzione = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();

            this.SuspendLayout();
            // 
            // type
            // 
            this.type.AutoSize = true;
            this.type.Location = new System.Drawing.Point(12, 22);
            this.type.Name = "type";
            this.type.Size = new System.Drawing.Size(64, 13);
            this.type.TabIndex = 0;
            this.type.Text = "Object type:";
            this.type.Click += new System.EventHandler(this.type_Click);
            // 
            // Nome
            // 
            this.Nome.AutoSize = true;
            this.Nome.Location = new System.Drawing.Point(12, 48);
            this.Nome.Name = "Nome";
            this.Nome.Size = new System.Drawing.Size(65, 13);
            this.Nome.TabIndex = 1;
            this.Nome.Text = "Insert name:";
            // 
            // ButtonOk
            // 
            this.ButtonOk.Location = new System.Drawing.Point(102, 126);
            this.ButtonOk.Name = "ButtonOk";
            this.ButtonOk.Size = new System.Drawing.Size(75, 23);
            this.ButtonOk.TabIndex = 2;
            this.ButtonOk.Text = "Ok";
            this.ButtonOk.UseVisualStyleBackColor = true;
            this.ButtonOk.Click += new System.EventHandler(this.ButtonOk_Click);
            // 
            // textBoxTipo
            // 
            this.textBoxTipo.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textBoxTipo.Location = new System.Drawing.Point(92, 22);
            this.textBoxTipo.Name = "textBoxTipo";
            this.textBoxTipo.ReadOnly = true;
            this.textBoxTipo.Size = new System.Drawing.Size(100, 13);
            this.textBoxTipo.TabIndex = 3;
            // 
            // textBoxNome
            // 
            this.textBoxNome.Location = new System.Drawing.Point(92, 45);
            this.textBoxNome.Name = "textBoxNome";
            this.textBoxNome.Size = new System.Drawing.Size(100, 20);
            this.textBoxNome.TabIndex = 4;
            // 
            // Attenzione
            // 
            this.Attenzione.AutoSize = true;
            this.Attenzione.Location = new System.Drawing.Point(17, 79);
            this.Attenzione.Name = "Attenzione";
            this.Attenzione.Size = new System.Drawing.Size(235, 13);
            this.Attenzione.TabIndex = 5;
            this.Attenzione.Text = "Attention: unallowed characters will be removed.";
            // 
            // groupBox1
            // 
            this.groupBox1.Location = new System.Drawing.Point(4, 3);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(268, 110);
            this.groupBox1.TabIndex = 6;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Settings";
            // 
            // SettingNameObject
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(284, 170);
            this.Controls.Add(this.Attenzione);
            this.Controls.Add(this.textBoxNome);
            this.Controls.Add(this.textBoxTipo);
            this.Controls.Add(this.ButtonOk);
            this.Controls.Add(this.Nome);
            this.Controls.Add(this.type);
            this.Controls.Add(this.groupBox1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SettingNameObject";
            this.Text = "Insert Object Name";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        Label type;
        Label Nome;
        Button ButtonOk;
        TextBox textBoxTipo;
        TextBox textBoxNome;
        Label Attenzione;
        GroupBox groupBox1;

        /// <summary>
        /// Holds the cleaned name; it is only assigned when Ok is clicked.
        /// </summary>
        private String name;
        Microsoft.Office.Interop.Visio.Shape shape;
        Microsoft.Office.Interop.Visio.Page PageOb;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private IContainer components = null;

        public SettingNameObject() { InitializeComponent(); }
        /// <summary>
        /// The parameterless constructor leaves shape and PageOb unset, but the Ok handler reads
        /// both, so a working dialog needs this overload.
        /// </summary>
        public SettingNameObject(String type, Microsoft.Office.Interop.Visio.Shape shape, Microsoft.Office.Interop.Visio.Page PageObj)
            : this()
        {
            this.shape = shape;
            // The borderless read-only text box shows the type as fixed text.
            this.textBoxTipo.Text = type;
            this.PageOb = PageObj;
        }

        private void ButtonOk_Click(object sender, System.EventArgs e)
        {
            // Input made only of removed characters, such as "@#", is refused as empty after the
            // stripping.
            if (textBoxNome.Text != "")
            {
                this.name = textBoxNome.Text;
                // Each Replace removes every occurrence, so "my-class.1" becomes "myclass1".
                // Characters not listed, such as "_" or "\", pass through unchanged.
                this.name = name.Replace(" ", "");
                this.name = name.Replace("!", "");
                this.name = name.Replace("~", "");
                this.name = name.Replace("`", "");
                this.name = name.Replace("@", "");
                this.name = name.Replace("#", "");
                this.name = name.Replace("$", "");
                this.name = name.Replace("%", "");
                this.name = name.Replace("^", "");
                this.name = name.Replace("&", "");
                this.name = name.Replace("*", "");
                this.name = name.Replace("(", "");
                this.name = name.Replace(")", "");
                this.name = name.Replace("-", "");
                this.name = name.Replace("+", "");
                this.name = name.Replace("=", "");
                this.name = name.Replace("|", "");
                this.name = name.Replace("]", "");
                this.name = name.Replace("}", "");
                this.name = name.Replace("{", "");
                this.name = name.Replace("[", "");
                this.name = name.Replace("'", "");
                this.name = name.Replace(":", "");
                this.name = name.Replace(";", "");
                this.name = name.Replace("?", "");
                this.name = name.Replace("/", "");
                this.name = name.Replace(".", "");
                this.name = name.Replace(">", "");
                this.name = name.Replace(",", "");
                this.name = name.Replace("<", "");
                if (this.name == "")
                {
                    System.Windows.Forms.MessageBox.Show("Insert a valid name for the object");
                    return;
                }

                // The name is compared by exact, case-sensitive equality. Shapes whose names start
                // with "Dynamic connector" or "Ref" are skipped.
                foreach (Microsoft.Office.Interop.Visio.Shape pageShape in PageOb.Shapes)
                {
                    fenvitor.VSVisioEditor.ReadNamedCustomProperty namedCustomProperty = new ReadNamedCustomProperty();
                    if (!pageShape.Name.StartsWith("Dynamic connector") && !pageShape.Name.StartsWith("Ref"))
                    {
                        String objectName = namedCustomProperty.ReadCustomProperty(pageShape, "NomeOggettoUnivoco", true);
                        if (objectName == this.name)
                        {
                            System.Windows.Forms.MessageBox.Show("There is another class with the same name!");
                            return;
                        }
                    }
                }
                SettingACustomProperty propertySetter = new SettingACustomProperty();
                // Close runs only after the property is written, so every early return keeps the
                // dialog open for the user to correct the name.
                propertySetter.SetCustomPropertyValue(this.shape, "NomeOggettoUnivoco", this.name, Microsoft.Office.Interop.Visio.VisUnitCodes.visNUMUnitsTextString);

                Close();
            }
            else
            {
                // This branch is reached only when the text box is empty before any stripping.
                System.Windows.Forms.MessageBox.Show("Insert a valid name for the object");
            }

        }

        private void type_Click(object sender, EventArgs e)
        {

        }

    }
}
