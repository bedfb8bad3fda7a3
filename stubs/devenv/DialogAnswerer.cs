// Part of the stand-in for Visual Studio (devenv): the user in front of it, answering the modal dialogs and message boxes a gesture raises.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace Devenv
{
    class DialogAnswerer
    {
        // The answer words of the running gesture, used in order.
        public readonly Queue<string> Answers = new Queue<string>();
        readonly Timer timer = new Timer { Interval = 50 };
        readonly List<Form> busy = new List<Form>();

        public DialogAnswerer()
        {
            timer.Tick += OnTick;
            timer.Start();
        }

        // Finds the topmost open modal form; answers it outside the tick, so that a box it raises in turn gets answered too.
        void OnTick(object sender, EventArgs e)
        {
            Form top = null;
            foreach (Form f in Application.OpenForms)
                if (f.Visible && f.Modal && f.DialogResult == DialogResult.None)
                    top = f;
            if (top == null || busy.Contains(top))
                return;
            busy.Add(top);
            top.BeginInvoke((MethodInvoker)delegate
            {
                try { Answer(top); }
                catch (Exception ex) { Console.WriteLine("error: answering " + top.Text + ": " + ex.Message); top.DialogResult = DialogResult.Cancel; }
                finally { busy.Remove(top); }
            });
        }

        void Answer(Form form)
        {
            // Mono shows a message box as a form of its own, holding the text in a field.
            FieldInfo textField = form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
            if (textField != null)
            {
                Console.WriteLine("message: " + textField.GetValue(form));
                form.DialogResult = DialogResult.OK;
                return;
            }
            Console.WriteLine("dialog: " + form.Text);
            if (Answers.Count == 0 || Answers.Peek() == "-")
            {
                if (Answers.Count > 0)
                    Answers.Dequeue();
                form.DialogResult = DialogResult.Cancel;
                return;
            }
            List<Control> inputs = new List<Control>();
            CollectInputs(form, inputs);
            foreach (Control input in inputs)
            {
                if (Answers.Count == 0)
                    break;
                string answer = Answers.Dequeue();
                ListBox list = input as ListBox;
                ComboBox combo = input as ComboBox;
                if (list != null)
                    list.SelectedIndex = list.FindStringExact(answer);
                else if (combo != null && combo.FindStringExact(answer) >= 0)
                    combo.SelectedIndex = combo.FindStringExact(answer);
                else
                    input.Text = answer;
            }
            IButtonControl accept = form.AcceptButton ?? Find<Button>(form, b => b.Text == "Ok" || b.Text == "OK");
            if (accept != null)
                accept.PerformClick();
        }

        // The controls a user types into or picks from, in tab order.
        static void CollectInputs(Control parent, List<Control> inputs)
        {
            foreach (Control c in parent.Controls.Cast<Control>().OrderBy(c => c.TabIndex))
            {
                if (!c.Visible || !c.Enabled)
                    continue;
                TextBoxBase box = c as TextBoxBase;
                if ((box != null && !box.ReadOnly) || c is ListBox || c is ComboBox)
                    inputs.Add(c);
                else
                    CollectInputs(c, inputs);
            }
        }

        public static T Find<T>(Control parent, Func<T, bool> match) where T : Control
        {
            foreach (Control c in parent.Controls)
            {
                T found = c as T;
                if (found == null || !match(found))
                    found = Find(c, match);
                if (found != null)
                    return found;
            }
            return null;
        }
    }
}
