// Stands in for Visual Studio (devenv.exe): loads the editor package, opens the project's drawing in its editor and plays
// the user's gestures read from stdin (see the stand-in's contract for the command line and the gestures).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using AxMicrosoft.Office.Interop.VisOcx;
using fenvitor.VSVisioEditor;
using Microsoft.Office.Interop.Visio;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;

namespace Devenv
{
    static class Program
    {
        [STAThread]
        static int Main(string[] args)
        {
            if (args.Length == 1 && args[0] == "/setup")
            {
                // The switch is only echoed and 0 is returned, whereas Visual Studio's /setup
                // updates its registration of installed packages and extensions.
                Console.WriteLine("devenv: /setup");
                return 0;
            }
            // Only the single argument naming a solution is accepted, while Visual Studio takes
            // many switches and files on its command line.
            if (args.Length != 1)
            {
                Console.Error.WriteLine("usage: devenv /setup | devenv <root>/<P>.sln");
                return 1;
            }
            string solution = Path.GetFullPath(args[0]);
            // The IDE's folder holds the editor's data files.
            Environment.CurrentDirectory = System.Windows.Forms.Application.StartupPath;
            try
            {
                new Session(solution).Run();
                return 0;
            }
            catch (Exception e)
            {
                Console.WriteLine("error: " + e.GetType().Name + ": " + e.Message);
                return 1;
            }
        }
    }

    class Session
    {
        static readonly Dictionary<string, int> argumentCounts = new Dictionary<string, int> {
            { "pick", 1 }, { "drop", 3 }, { "glue", 2 }, { "delete", 1 }, { "duplicate", 1 }, { "rightclick", 2 },
            { "rename", 2 }, { "remove", 1 }, { "save", 0 }, { "saveas", 0 }, { "walk", 0 }, { "switch", 0 } };

        readonly string solution, projectFolder, drawing;
        readonly IdeServices services = new IdeServices();
        readonly Toolbox toolbox = new Toolbox();
        readonly UIShell uiShell = new UIShell();
        readonly RunningDocumentTable documents = new RunningDocumentTable();
        DialogAnswerer user;
        EnvDTE80.DTE2 dte;
        WindowPane pane;
        IVsPersistDocData docData;
        EditorVisio editor;
        AxDrawingControl drawingControl;
        int references;

        public Session(string solution)
        {
            this.solution = solution;
            projectFolder = Path.Combine(Path.GetDirectoryName(solution), Path.GetFileNameWithoutExtension(solution));
            drawing = Path.Combine(projectFolder, "PlatformDiagram", "AgentServicePlatformFile.vsd");
        }

        Page Page { get { return drawingControl.Window.PageAsObj; } }

        public void Run()
        {
            user = new DialogAnswerer();
            Open();
            foreach (string tab in toolbox.Tabs)
            {
                Console.WriteLine("tab: " + tab);
                foreach (ToolboxItem item in toolbox.Items.Where(i => i.Tab == tab))
                    Console.WriteLine("item: " + item.Text);
            }
            Report(ClassFiles());
            string line;
            // Gestures come from stdin, one per line, until the end of input or a quit word, each
            // followed by a report; Visual Studio itself reads no such script.
            while ((line = Console.ReadLine()) != null)
            {
                List<string> words = Words(line);
                if (words.Count == 0)
                    continue;
                if (words[0] == "quit")
                    break;
                IDictionary<string, string> before = ClassFiles();
                try
                {
                    int count;
                    if (!argumentCounts.TryGetValue(words[0], out count) || words.Count <= count)
                        throw new ArgumentException("unknown gesture or missing words: " + line);
                    foreach (string answer in words.Skip(count + 1))
                        user.Answers.Enqueue(answer);
                    Do(words);
                }
                catch (Exception e)
                {
                    Console.WriteLine("error: " + e.GetType().Name + ": " + e.Message);
                }
                user.Answers.Clear();
                System.Windows.Forms.Application.DoEvents();
                Report(before);
            }
            docData.Close();
        }

        // Does Visual Studio's part: loads and sites the package, then opens the drawing in the editor its factory makes.
        void Open()
        {
            dte = Automation.Ide.Open(solution);
            Msdev.AddIDEInstance(dte);
            RegisterEditors editors = new RegisterEditors(services);
            services.Add(typeof(SVsRegisterEditors), typeof(IVsRegisterEditors), editors);
            services.Add(typeof(SVsToolbox), typeof(IVsToolbox), toolbox);
            services.Add(typeof(SVsUIShell), typeof(IVsUIShell), uiShell);
            services.Add(typeof(SVsRunningDocumentTable), typeof(IVsRunningDocumentTable), documents);
            services.Add(typeof(SVsQueryEditQuerySave), typeof(IVsQueryEditQuerySave2), new QueryEditQuerySave());

            VSVisioEditorPackage package = new VSVisioEditorPackage();
            ErrorHandler.ThrowOnFailure(((IVsPackage)package).SetSite(services));

            // The package's registration names the factory that opens the extension.
            ProvideEditorExtensionAttribute extension = typeof(VSVisioEditorPackage).GetCustomAttributes(typeof(ProvideEditorExtensionAttribute), false)
                .Cast<ProvideEditorExtensionAttribute>().First(a => string.Equals(a.Extension, Path.GetExtension(drawing), StringComparison.OrdinalIgnoreCase));
            IVsEditorFactory factory = editors.Factories[extension.FactoryType.GUID];
            Guid logicalView = VSConstants.LOGVIEWID_Primary;
            string physicalView;
            ErrorHandler.ThrowOnFailure(factory.MapLogicalView(ref logicalView, out physicalView));

            string document = Automation.Model.Win(drawing);
            IntPtr docView, docDataUnknown;
            string caption;
            Guid commandUI;
            int windowFlags;
            ErrorHandler.ThrowOnFailure(factory.CreateEditorInstance(VSConstants.CEF_OPENFILE, document, physicalView, null, 0, IntPtr.Zero,
                out docView, out docDataUnknown, out caption, out commandUI, out windowFlags));
            pane = (WindowPane)Marshal.GetObjectForIUnknown(docView);
            docData = (IVsPersistDocData)Marshal.GetObjectForIUnknown(docDataUnknown);
            uint cookie;
            ErrorHandler.ThrowOnFailure(documents.RegisterAndLockDocument((uint)_VSRDTFLAGS.RDT_EditLock, document, null, 0, docDataUnknown, out cookie));
            Marshal.Release(docView);
            Marshal.Release(docDataUnknown);

            ErrorHandler.ThrowOnFailure(((IVsWindowPane)pane).SetSite(services));
            editor = (EditorVisio)pane.Window;
            // The editor's pane is put into a plain form, whereas Visual Studio hosts it in a
            // window frame that it creates for the document through IVsUIShell.
            Form frame = new Form { Text = Path.GetFileName(drawing) + caption + " - devenv", ClientSize = editor.Size };
            editor.Dock = DockStyle.Fill;
            frame.Controls.Add(editor);
            frame.Show();
            System.Windows.Forms.Application.DoEvents();
            ErrorHandler.ThrowOnFailure(((IPersistFileFormat)docData).Load(document, 0, 0));
            drawingControl = DialogAnswerer.Find<AxDrawingControl>(editor, c => true);
        }

        void Do(List<string> w)
        {
            switch (w[0])
            {
                case "pick":
                    ToolboxItem item = toolbox.Items.FirstOrDefault(i => i.Text == w[1]);
                    if (item == null)
                        throw new ArgumentException("no toolbox item " + w[1]);
                    IVsToolboxUser toolboxUser = (IVsToolboxUser)pane;
                    if (toolboxUser.IsSupported(item.Data) == VSConstants.S_OK)
                        ErrorHandler.ThrowOnFailure(toolboxUser.ItemPicked(item.Data));
                    break;
                case "drop":
                    editor.onMouseUpEvent(w[1], int.Parse(w[2], CultureInfo.InvariantCulture), int.Parse(w[3], CultureInfo.InvariantCulture));
                    break;
                case "glue":
                    Page.DrawConnector(Page.Shapes.get_ItemU(w[1]), Page.Shapes.get_ItemU(w[2]));
                    break;
                case "delete":
                    Page.Shapes.get_ItemU(w[1]).Delete();
                    break;
                case "duplicate":
                    Page.Shapes.get_ItemU(w[1]).Duplicate();
                    break;
                case "rightclick":
                    if (drawingControl.MouseUp(2, 0, double.Parse(w[1], CultureInfo.InvariantCulture), double.Parse(w[2], CultureInfo.InvariantCulture)))
                        Console.WriteLine("rightclick: default action cancelled");
                    break;
                case "switch":
                    // Another document's window comes to the front, then this one again.
                    editor.Hide();
                    editor.Show();
                    break;
                case "rename":
                    Automation.Ide.RenameItem(dte, w[1], w[2]);
                    break;
                case "remove":
                    Automation.Ide.RemoveItem(dte, w[1]);
                    break;
                case "save":
                    Save(VSSAVEFLAGS.VSSAVE_Save);
                    break;
                case "saveas":
                    uiShell.SaveAsName = w.Count > 1 ? Automation.Model.Win(Path.GetFullPath(w[1])) : null;
                    Save(VSSAVEFLAGS.VSSAVE_SaveAs);
                    break;
                case "walk":
                    new WalkingConnections().ShowPageConnections(Page);
                    break;
            }
        }

        void Save(VSSAVEFLAGS flags)
        {
            string saved;
            int canceled;
            ErrorHandler.ThrowOnFailure(docData.SaveDocData(flags, out saved, out canceled));
        }

        // Words separated by spaces; a word with spaces in double quotes.
        static List<string> Words(string line)
        {
            List<string> words = new List<string>();
            StringBuilder word = null;
            bool quoted = false;
            foreach (char c in line)
            {
                if (c == '"')
                {
                    quoted = !quoted;
                    word = word ?? new StringBuilder();
                }
                else if (c == ' ' && !quoted)
                {
                    if (word != null)
                        words.Add(word.ToString());
                    word = null;
                }
                else
                    (word = word ?? new StringBuilder()).Append(c);
            }
            if (word != null)
                words.Add(word.ToString());
            return words;
        }

        SortedDictionary<string, string> ClassFiles()
        {
            SortedDictionary<string, string> files = new SortedDictionary<string, string>(StringComparer.Ordinal);
            foreach (string file in Directory.GetFiles(projectFolder, "*.cs"))
                files[Path.GetFileName(file)] = File.ReadAllText(file);
            return files;
        }

        void Report(IDictionary<string, string> before)
        {
            foreach (Shape shape in Page.Shapes)
                Console.WriteLine("shape: " + shape.Name + " \"" + shape.Characters.Text + "\"");
            SortedDictionary<string, string> after = ClassFiles();
            foreach (string file in before.Keys.Where(f => !after.ContainsKey(f)))
                Console.WriteLine("removed " + file);
            foreach (KeyValuePair<string, string> file in after)
            {
                string old;
                bool added = !before.TryGetValue(file.Key, out old);
                if (!added && old == file.Value)
                    continue;
                Console.WriteLine((added ? "added " : "changed ") + file.Key);
                Console.Write(file.Value.EndsWith("\n") ? file.Value : file.Value + "\n");
            }
            VSLangProj.References refs = ((VSLangProj.VSProject)dte.Solution.Projects.Item(1).Object).References;
            foreach (VSLangProj.Reference r in refs.Cast<VSLangProj.Reference>().Skip(references))
                Console.WriteLine("reference " + r.Name);
            references = refs.Count;
            Console.WriteLine("ok");
        }
    }
}
