/*
 * Tests for the editor that run the devenv program on fresh solutions and check what it prints,
 * along with the drawing and class files it writes. They also call EditorFactory and the
 * custom-property helpers directly. The program prints the Toolbox listing on opening and ends
 * each gesture with "ok". Dialogs and messages appear as "dialog:" and "message:" lines, so
 * exact-output checks start from Toolbox.
 */
using System;
using System.IO;
using AxMicrosoft.Office.Interop.VisOcx;
using fenvitor.VSVisioEditor;
using Microsoft.Office.Interop.Visio;
using Microsoft.VisualStudio;
using Xunit;

namespace VSVisioEditor.Tests
{
    // The editor opens, saves, and turns toolbox picks and drops into shapes and classes.
    public class EditorTests
    {
        /// <summary>
        /// One tab line and five item lines, printed before the first "ok".
        /// </summary>
        const string Toolbox = "tab: AgentService Platform\nitem: Agent\nitem: Behaviour\nitem: Knowledge\nitem: Connector\nitem: Import DLL\n";

        /// <summary>
        /// Each part must occur somewhere in text; the order of the parts is not checked.
        /// </summary>
        static void Contains(string text, params string[] parts)
        {
            foreach (string part in parts)
                Assert.Contains(part, text);
        }

        [Fact]
        public void PackageRegistersFactoryThatOpensPrimaryViewOfNewDocumentsOnly()
        {
            // devenv opens the drawing through the factory the sited package registered for .vsd.
            Assert.Equal(Toolbox + "ok\n", Devenv.Run(Devenv.NewSolution(), ""));

            EditorFactory factory = new EditorFactory(null);
            Guid view = VSConstants.LOGVIEWID_Primary;
            string physical;
            // The primary view maps with S_OK and no physical view name, and any other view gives
            // E_NOTIMPL.
            Assert.Equal(VSConstants.S_OK, factory.MapLogicalView(ref view, out physical));
            Assert.Null(physical);
            view = Guid.NewGuid();
            Assert.Equal(VSConstants.E_NOTIMPL, factory.MapLogicalView(ref view, out physical));
            IntPtr docView, docData;
            string caption;
            Guid commandUI;
            int flags;
            // Without CEF_OPENFILE the call gives E_INVALIDARG. With it, a non-zero existing
            // document data pointer gives VS_E_INCOMPATIBLEDOCDATA.
            Assert.Equal(VSConstants.E_INVALIDARG, factory.CreateEditorInstance(0, "a.vsd", null, null, 0, IntPtr.Zero, out docView, out docData, out caption, out commandUI, out flags));
            Assert.Equal(VSConstants.VS_E_INCOMPATIBLEDOCDATA, factory.CreateEditorInstance(VSConstants.CEF_OPENFILE, "a.vsd", null, null, 0, new IntPtr(1), out docView, out docData, out caption, out commandUI, out flags));
        }

        [Fact]
        public void MissingStencilWarnsAndEditorStillOpens()
        {
            // Trimming the trailing '/' lets Substring(from.Length + 1) drop exactly one
            // separator: "/bin/a/x.dll" under "/bin" becomes "a/x.dll".
            string root = Devenv.NewSolution(), folder = Path.Combine(root, "ide"), from = Devenv.Folder.TrimEnd('/');
            foreach (string file in Directory.GetFiles(from, "*", SearchOption.AllDirectories))
            {
                string to = Path.Combine(folder, file.Substring(from.Length + 1));
                Directory.CreateDirectory(Path.GetDirectoryName(to));
                // Every file but the stencil is copied, so the program runs from a folder where
                // the stencil is missing.
                if (Path.GetFileName(file) != "AgentServiceStencil.vss")
                    File.Copy(file, to);
            }
            string output = Devenv.Run(root, "pick Agent A", folder);
            // The warning comes first, before the toolbox, and names the stencil path with a
            // backslash separator.
            Assert.StartsWith("message: The stencil could not be opened:\n" + folder + "\\AgentServiceStencil.vss\n", output);
            // Picking Agent still ends with "ok", but it reports that the master is missing and
            // adds no shape.
            Contains(output, Toolbox + "ok\nmessage: The master could not be found in the stencil:\nAgent\n");
            Assert.DoesNotContain("shape:", output);
            Assert.EndsWith("\nok\n", output);
            Directory.Delete(root, true);
        }

        [Fact]
        public void SaveWritesDrawingThatLoadsBackAndSaveAsAppendsExtension()
        {
            string root = Devenv.NewSolution(), copy = Path.Combine(root, "copy.txt");
            Devenv.Run(root, "saveas " + copy + "\npick Agent A\nsave\nsaveas\nsaveas");
            Assert.True(File.Exists(copy + ".vsd"));
            // The later saveas calls without a path do not append ".vsd" a second time.
            Assert.False(File.Exists(copy + ".vsd.vsd"));

            string again = Devenv.NewSolution();
            File.Copy(copy, Devenv.Drawing(again), true);
            // Opened in a new solution, the file lists the agent shape between the toolbox and the
            // "ok", with no gestures played.
            Assert.Equal(Toolbox + "shape: Agent \"A\"\nok\n", Devenv.Run(again, ""));
        }

        [Fact]
        public void PickNamesShapeStoresItsDataAndWritesItsClass()
        {
            string root = Devenv.NewSolution();
            // The first name contains a space and a hyphen, and its shape is named "myagent". The
            // second pick answers the dialog three times: a name already taken, an empty name,
            // then K. The last pick cancels with "-".
            string output = Devenv.Run(root, "pick Agent \"my a-gent\"\npick Knowledge myagent \"\" K\npick Behaviour B\npick Knowledge -");
            Contains(output, "message: There is another class with the same name!\ndialog: Insert Object Name\nmessage: Insert a valid name for the object\n");
            Assert.EndsWith("}\nok\ndialog: Insert Object Name\nshape: Agent \"myagent\"\nshape: Knowledge \"K\"\nshape: Behaviour \"B\"\nok\n", output);
            // The drawing keeps each shape's name, master name and description as quoted strings.
            Contains(File.ReadAllText(Devenv.Drawing(root)), "\"myagent\"", "\"Agent\"", "\"An agent of the platform: it runs its behaviours and holds its knowledges.\"",
                "\"Behaviour\"", "\"A behaviour: the business code an agent runs.\"", "\"Knowledge\"", "\"A knowledge: the data that behaviours and agents share.\"");

            // An agent class is serializable, derives from AgentTemplate in the project's
            // namespace P, and overrides Initiate, Terminate and HandleConversation.
            Contains(File.ReadAllText(Devenv.ClassFile(root, "myagent")), "using System;\nusing System.Collections.Specialized;\nusing AgentService.Agent;\nusing AgentService.Agent.Behaviour;\nusing AgentService.Agent.Knowledge;\n\nnamespace P\n{\n    [Serializable]\n    public class myagent : AgentTemplate\n    {\n        // Constructor\n        public myagent() : base()\n",
                "        public override void Initiate(AgentService.Agent.Runtime.IFactoryContext factoryContent)\n", "        public override void Terminate()\n",
                "        public override void HandleConversation(AgentService.Agent.Runtime.IAgentContext sender, AgentService.Platform.MTS.ConversationArgs args)\n        {\n            base.HandleConversation(sender, args);\n        }\n");
            // A behaviour class takes its name in the constructor and has an overridable Body.
            Contains(File.ReadAllText(Devenv.ClassFile(root, "B")), "using AgentService.Agent.Knowledge;\nusing AgentService.Agent.Runtime;\nusing AgentService.Platform.MTS;\nusing AgentService.Platform.AMS;\n\nnamespace P\n{\n    public class B : Behaviour\n",
                "        public B(string name) : base(name)\n", "        // This Method contains the business code of the behaviour.\n        public override void Body()\n");
            Contains(File.ReadAllText(Devenv.ClassFile(root, "K")), "    [Serializable]\n    public class K : Knowledge\n", "        public K() : base()\n",
                "        // Constructs a knowledge with a given name\n        public K(string name, PersistenceMode pMode) : base(name, pMode)\n");
        }

        [Fact]
        public void DropNamesShapeAtThePointAndWritesItsClass()
        {
            string root = Devenv.NewSolution();
            // The drop asks for the name, adds the shape, and adds K1.cs to the project.
            Contains(Devenv.Run(root, "drop Knowledge 3 4 K1"), "dialog: Insert Object Name\nshape: Knowledge \"K1\"\nadded K1.cs\n");
            // The drop point is stored as the shape's PinX and PinY cells.
            Contains(File.ReadAllText(Devenv.Drawing(root)), "cell\tPinX\t3\ncell\tPinY\t4\n", "\"Knowledge\"", "\"A knowledge: the data that behaviours and agents share.\"");
            Contains(File.ReadAllText(Devenv.ClassFile(root, "K1")), "public class K1 : Knowledge");
        }

        [Fact]
        public void CancelledDropOrImportAddsNoShapeNorClass()
        {
            // "-" cancels both the name dialog and the Import DLL dialog; each gesture still ends
            // with "ok", and no shape is listed.
            string output = Devenv.Run(Devenv.NewSolution(), "drop Knowledge 3 4 -\npick \"Import DLL\" -");
            Assert.Equal(Toolbox + "ok\ndialog: Insert Object Name\nok\ndialog: Import DLL\nok\n", output);
        }

        [Fact]
        public void WalkReportsObjectsAndPairsAndShapeDataSetsOnlyExistingRowsAndAddsUnnamedOnes()
        {
            string root = Devenv.NewSolution();
            // walk prints one message per object, then a message per connected pair, before the
            // shape listing.
            Contains(Devenv.Run(root, "pick Agent A\npick Behaviour B\nglue Agent Behaviour\nwalk"),
                "ok\nmessage: Oggetto A di Tipo Agent\nmessage: Oggetto B di Tipo Behaviour\nmessage: A E' Cononnesso con B\nmessage: Hai connesso A Con B\nshape:");

            AxDrawingControl control = new AxDrawingControl { Src = Devenv.Drawing(root) };
            // Alerts are answered automatically with 1 instead of being shown.
            control.Window.Application.AlertResponse = 1;
            Shape agent = control.Window.PageAsObj.Shapes.get_ItemU("Agent");
            SettingACustomProperty properties = new SettingACustomProperty();
            // Setting a formula changes only rows that already exist, so "Missing" is not created.
            properties.SetCustomPropertyFormula(agent, "ObjectDescription", "\"x\"");
            properties.SetCustomPropertyFormula(agent, "Missing", "\"x\"");
            Assert.Equal("x", new ReadNamedCustomProperty().ReadCustomProperty(agent, "ObjectDescription", true));
            Assert.Equal(0, agent.get_CellExistsU("Prop.Missing", 0));
            // A row added without a universal name is known by its local name.
            Assert.True(new AddingACustomProperty().AddCustomProperty(agent, "Extra", null, "x", VisCellVals.visPropTypeString, "@", "", false, false, ""));
            // The row added under a null universal name is read back under "Extra".
            Assert.Equal("Extra", new ReadNamedCustomProperty().ReadCustomProperty(agent, "Extra", true));
        }
    }
}
