/*
 * Integration tests that play scripted gestures through Devenv.Run and then check three things:
 * what each gesture printed, the attributes written into each class file, and the connectors saved
 * in the drawing. A library compiled once at run time supplies the types for the Import DLL
 * gesture. Play cuts the output at the "ok" each gesture ends with, so a test reads a gesture's
 * output by its zero-based position in the script. Attributes and Links read the saved files back
 * into compact strings for the assertions.
 */
using System;
using System.CodeDom.Compiler;
using System.IO;
using System.Linq;
using Microsoft.CSharp;
using Xunit;

namespace VSVisioEditor.Tests
{
    // Links, deletions, Import DLL and the project's file events, played through the devenv program.
    public class ConnectionTests
    {
        // Lib.dll: agent template RA with behaviours RB1 (knowledge RK1), RB2 (knowledge RK2) and knowledges RK1, RK2.
        static readonly Lazy<string> Lib = new Lazy<string>(() =>
        {
            // A fresh folder under the temp path, so the compiled Lib.dll never meets another
            // run's copy.
            string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "lib" + Guid.NewGuid().ToString("N"))).FullName;
            var options = new CompilerParameters { OutputAssembly = Path.Combine(folder, "Lib.dll") };
            // The source declares base classes and attribute types with the names the editor's
            // class files use, so that references from RA to RB1 and RB2, and from the behaviours
            // to RK1 and RK2, can be read back from the attributes.
            CompilerResults built = new CSharpCodeProvider().CompileAssemblyFromSource(options, @"using System; namespace Lib {
                public class AgentTemplate { } public class Behaviour { } public class Knowledge { }
                public class AgentBehavioursAttribute : Attribute { public AgentBehavioursAttribute(params Type[] t) { } }
                public class AgentKnowledgesAttribute : Attribute { public AgentKnowledgesAttribute(params Type[] t) { } }
                public class KnowledgeAttribute : Attribute { public KnowledgeAttribute(params Type[] t) { } }
                public class RK1 : Knowledge { } public class RK2 : Knowledge { }
                [Knowledge(typeof(RK1))] public class RB1 : Behaviour { } [Knowledge(typeof(RK2))] public class RB2 : Behaviour { }
                [AgentBehaviours(typeof(RB1), typeof(RB2)), AgentKnowledges(typeof(RK1), typeof(RK2))] public class RA : AgentTemplate { } }");
            // The Lazy value holds the DLL's path once compilation has succeeded, and every test
            // that imports reuses it.
            Assert.False(built.Errors.HasErrors);
            return options.OutputAssembly;
        });

        /// <summary>
        /// The gesture picks the Import DLL toolbox item, then gives the DLL path and the type to
        /// import.
        /// </summary>
        static string Import(string type) => "pick \"Import DLL\" " + Lib.Value + " " + type;

        // What each gesture printed, without errors.
        static string[] Play(string root, params string[] gestures)
        {
            string output = Devenv.Run(root, string.Join("\n", gestures));
            Assert.DoesNotContain("error:", output);
            // The program prints one "ok" after opening and one after each gesture. With no
            // gestures the output is the toolbox listing and "ok", which splits into two pieces,
            // so n gestures give n + 2 pieces: the opening, one per gesture, and the text after
            // the last "ok".
            string[] printed = output.Split(new[] { "ok\n" }, StringSplitOptions.None);
            Assert.Equal(gestures.Length + 2, printed.Length);
            // The opening piece and the trailing piece are dropped, so printed[k] belongs to
            // gesture k, counted from zero.
            return printed.Skip(1).Take(gestures.Length).ToArray();
        }

        /// <summary>
        /// Only lines starting with '[' are kept, trimmed and in file order, so both the position
        /// of each attribute and its arguments are compared.
        /// </summary>
        static string Attributes(string root, string name) =>
            string.Join("|", File.ReadLines(Devenv.ClassFile(root, name)).Select(l => l.Trim()).Where(l => l.StartsWith("[")));

        /// <summary>
        /// Splitting on part gives one piece more than its occurrences: "a|b|a" split on "a" gives
        /// 3 pieces, so the count is 2.
        /// </summary>
        static int Count(string text, string part) => text.Split(new[] { part }, StringSplitOptions.None).Length - 1;

        // The saved drawing's connectors as "<begin text>-<end text>".
        static string Links(string root)
        {
            // The saved drawing is tab-separated. Shape lines carry the shape id in field 1 and
            // its text in field 4, and glue lines carry the begin and end shape ids in fields 1
            // and 2.
            var lines = File.ReadAllLines(Devenv.Drawing(root)).Select(l => l.Split('\t')).ToList();
            var text = lines.Where(v => v[0] == "shape").ToDictionary(v => v[1], v => v[4]);
            return string.Join(" ", lines.Where(v => v[0] == "glue").Select(v => text[v[1]] + "-" + text[v[2]]));
        }

        [Fact]
        public void GluingClassesWritesTheirAttributesAndSavesTheDrawing()
        {
            string root = Devenv.NewSolution();
            string[] printed = Play(root, "drop Agent 1 6 A1", "drop Agent 1 2 A2", "drop Behaviour 4 6 B1", "drop Behaviour 4 2 B2",
                "drop Knowledge 7 6 K1", "glue Agent Behaviour", "glue Agent Behaviour.4", "glue Behaviour Agent", "delete \"Dynamic connector\"",
                "glue Knowledge Behaviour", "glue Agent.2 Behaviour");
            // Gesture 7 glues B1 back to A1, which are already linked, and gesture 8 deletes the
            // first A1–B1 connector while B1–A1 still links them, so neither changes a file.
            Assert.DoesNotContain("changed", printed[7]);
            Assert.DoesNotContain("changed", printed[8]);
            // A1 and A2 list K1 as a knowledge because their behaviour B1 carries Knowledge(K1).
            // A1's behaviours still name B1 through the reversed connector.
            Assert.Equal("[AgentKnowledges(typeof(K1))]|[AgentBehaviours(typeof(B1), typeof(B2))]|[Serializable]", Attributes(root, "A1"));
            Assert.Equal("[AgentKnowledges(typeof(K1))]|[AgentBehaviours(typeof(B1))]|[Serializable]", Attributes(root, "A2"));
            Assert.Equal("[Knowledge(typeof(K1))]", Attributes(root, "B1"));
            Assert.Equal("", Attributes(root, "B2"));
            Assert.Equal("A1-B2 B1-A1 K1-B1 A2-B1", Links(root));
        }

        [Fact]
        public void RefusedLinksAreRemovedWithTheirMessageAndTouchNoFile()
        {
            string root = Devenv.NewSolution();
            string[] printed = Play(root, "drop Agent 1 6 A1", "drop Behaviour 4 6 B1", "drop Behaviour 4 2 B2", "drop Knowledge 7 6 K1",
                "glue Agent Behaviour", "glue Behaviour Knowledge", Import("RK1"),
                "glue Behaviour.3 Behaviour", "glue Agent Knowledge", "glue Agent RefKnowledge");
            // printed[7] to printed[9] are the three refused glues: two behaviours, an agent with
            // a knowledge, and an agent with an imported reference knowledge.
            Assert.Contains("message: It is not possible to connect two objects of the same type.\n", printed[7]);
            Assert.Contains("message: You have connected to objects which are not linkable\n", printed[8]);
            Assert.Contains("message: Not allowed operation!\n", printed[9]);
            foreach (string refused in printed.Skip(7))
            {
                // After each refusal the drawing still lists exactly two connectors, the A1–B1 and
                // B1–K1 links, so the refused connector is gone.
                Assert.Equal(2, Count(refused, "shape: Dynamic connector"));
                Assert.DoesNotContain("changed", refused);
            }
        }

        [Fact]
        public void ImportDllAddsTheReferenceAndConnectedReferenceShapes()
        {
            string root = Devenv.NewSolution();
            string[] printed = Play(root, Import("RA"), Import("RB1"), "drop Behaviour 1 1 B", "glue Behaviour RefKnowledge",
                "glue Behaviour RefKnowledge.8", "save");
            // printed[0] is the first import, which adds the Lib reference to the project.
            Assert.Contains("reference Lib\n", printed[0]);
            // Importing RA draws its behaviours and knowledges linked as the compiled attributes
            // declare. Importing RB1 draws another RB1 with its RK1, and B is then glued to two
            // reference knowledges.
            Assert.Equal("RB1-RA RB2-RA RK1-RB1 RK2-RB2 RK1-RB1 B-RK1 B-RK2", Links(root));
            // B is linked to two reference shapes from Lib, yet its class file imports Lib only
            // once.
            Assert.Equal(1, Count(File.ReadAllText(Devenv.ClassFile(root, "B")), "using Lib;"));
        }

        [Fact]
        public void DeletingConnectorsClassesAndReferencesTakesOutTheirEntries()
        {
            string root = Devenv.NewSolution();
            string[] printed = Play(root, "drop Agent 1 6 A1", "drop Behaviour 4 6 B1", "drop Behaviour 4 2 B2", "drop Knowledge 7 6 K1",
                "glue Agent Behaviour", "glue Agent Behaviour.3", "glue Behaviour Knowledge", "glue Behaviour.3 Knowledge", Import("RB1"),
                "glue Behaviour.3 RefKnowledge", "glue Behaviour.3 RefKnowledge", "glue Agent RefBehaviour",
                "delete \"Dynamic connector.12\"", "delete \"Dynamic connector.13\"", "delete \"Dynamic connector.7\"",
                "glue Behaviour Knowledge", "delete \"Dynamic connector.6\"", "delete \"Dynamic connector\"", "delete Knowledge",
                "delete RefBehaviour");
            // Each printed index is the position of a gesture in the script: printed[18] is
            // "delete Knowledge", and printed[19] is "delete RefBehaviour".
            Assert.DoesNotContain("changed", printed[12]);
            Assert.DoesNotContain("A1.cs", printed[14]);
            Assert.Contains("[AgentKnowledges(typeof(K1))]", printed[16]);
            Assert.Contains("removed K1.cs", printed[18]);
            Assert.DoesNotContain("shape: Ref", printed[19]);
            // After every connector and the knowledge are gone, A1 keeps only [Serializable], the
            // behaviours carry no attributes, B2 no longer imports Lib, and the drawing has no
            // links.
            Assert.Equal("[Serializable]", Attributes(root, "A1"));
            Assert.Equal("", Attributes(root, "B1") + Attributes(root, "B2"));
            Assert.DoesNotContain("using Lib;", File.ReadAllText(Devenv.ClassFile(root, "B2")));
            Assert.Equal("", Links(root));
        }

        [Fact]
        public void DeletingClassesBesideAnUnconnectedConnectorTakesOutTheirEntries()
        {
            string root = Devenv.NewSolution();
            // "pick Connector" first leaves a connector glued to no shape. Deleting the second
            // knowledge and then the behaviour must still clear A1's attributes and every link.
            Play(root, "pick Connector", "drop Agent 1 6 A1", "drop Behaviour 4 6 B1", "drop Knowledge 7 6 K1", "drop Knowledge 7 2 K2",
                "glue Agent Behaviour", "glue Behaviour Knowledge", "glue Behaviour Knowledge.5", "delete Knowledge.5", "delete Behaviour");
            Assert.Equal("[Serializable]", Attributes(root, "A1"));
            Assert.Equal("", Links(root));
        }

        [Fact]
        public void ConnectorGluedAtOneEndIsNeitherLinkedNorPairedAndWalkListsEveryClass()
        {
            string root = Devenv.NewSolution();
            Play(root, "drop Agent 1 6 A1", "drop Agent 1 2 A2", "drop Behaviour 4 6 B1", "drop Behaviour 4 2 B2", "drop Knowledge 7 6 K1",
                "glue Knowledge Behaviour", "glue Agent.2 Behaviour.4");
            // The second connector's end at A2 has come loose in the drawing.
            File.WriteAllText(Devenv.Drawing(root), File.ReadAllText(Devenv.Drawing(root)).Replace("glue\t2\t4\n", "glue\t\t4\n"));
            // Play starts the program again on the edited drawing, and walk is the second gesture,
            // so its output is printed[1].
            string walk = Play(root, "glue Agent Behaviour.4", "walk")[1];
            // A1 gets only B2. The half-glued connector from A2 links nothing, so A2 gets no
            // behaviours.
            Assert.Equal("[AgentBehaviours(typeof(B2))]|[Serializable]", Attributes(root, "A1"));
            Assert.Contains("message: Oggetto A2 di Tipo Agent\n", walk);
            // The walk reports K1–B1 and then A1–B2 with nothing between them, so the loose
            // connector yields no pair.
            Assert.Contains("message: Hai connesso K1 Con B1\nmessage: Hai connesso A1 Con B2\nshape:", walk);
        }

        [Fact]
        public void RenamingAClassFileRenamesItsShapeAndRemovingItRemovesTheShape()
        {
            string root = Devenv.NewSolution();
            string[] printed = Play(root, "drop Agent 1 6 A1", "drop Behaviour 4 6 B1", "glue Agent Behaviour", "rename A1.cs Z.cs", "remove B1.cs");
            // Renaming the class file renames the shape to Z. Removing B1.cs then deletes B1's
            // shape and rewrites Z.cs.
            Assert.Contains("shape: Agent \"Z\"\n", printed[3]);
            Assert.StartsWith("shape: Agent \"Z\"\nremoved B1.cs\nchanged Z.cs", printed[4]);
            // With B1 gone, Z's AgentBehaviours attribute is dropped and only [Serializable] is
            // left.
            Assert.Equal("[Serializable]", Attributes(root, "Z"));
        }

        [Fact]
        public void DuplicateNamesAreRefusedRightClicksRememberAShapeAndTheFirstShowingSetsUpOnce()
        {
            string root = Devenv.NewSolution();
            string[] printed = Play(root, "drop Agent 2 4 A0", "pick Agent A1", "switch", "pick Agent A2", "switch", "pick Agent A3",
                "duplicate Agent", "rightclick 2 4", "rightclick 10 0.5");
            // Duplicating A0 again is refused once with the message, the four agents A0 to A3
            // remain, and no class file is removed.
            Assert.Equal(1, Count(printed[6], "message: There is another class with the same name!\n"));
            Assert.Equal(4, Count(printed[6], "shape: "));
            Assert.DoesNotContain("removed", printed[6]);
            // Gesture 7 right-clicks at (2, 4), where A0 was dropped, and cancels the default
            // action. The click at (10, 0.5) hits nothing and prints no rightclick line.
            Assert.Contains("rightclick: default action cancelled", printed[7]);
            Assert.DoesNotContain("rightclick", printed[8]);
            string[] drawing = File.ReadAllLines(Devenv.Drawing(root));
            // pin finds the shape's line by its text, then returns the first PinX cell that
            // follows it.
            Func<string, string> pin = text => drawing.SkipWhile(l => !l.EndsWith("\t" + text)).First(l => l.StartsWith("cell\tPinX"));
            // A2, picked after the first switch, lands at A1's PinX, and A3, picked after the
            // second switch, does not.
            Assert.Equal(pin("A1"), pin("A2"));
            Assert.NotEqual(pin("A2"), pin("A3"));
        }
    }
}
