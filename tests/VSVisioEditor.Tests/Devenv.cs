using System;
using System.Diagnostics;
using System.IO;

namespace VSVisioEditor.Tests
{
    // Runs the editor the way its user does: the devenv stand-in opens a solution's drawing and plays gestures from stdin.
    static class Devenv
    {
        public static string Folder => AppDomain.CurrentDomain.BaseDirectory;

        // A solution <root>/P.sln with its project folder <root>/P and an empty drawing in P/PlatformDiagram.
        public static string NewSolution()
        {
            string root = Path.Combine(Path.GetTempPath(), "vsd" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(root, "P", "PlatformDiagram"));
            File.WriteAllText(Path.Combine(root, "P.sln"), "");
            File.WriteAllText(Drawing(root), "");
            return root;
        }

        public static string Drawing(string root) => Path.Combine(root, "P", "PlatformDiagram", "AgentServicePlatformFile.vsd");

        public static string ClassFile(string root, string name) => Path.Combine(root, "P", name + ".cs");

        // Plays the gestures (one per line) and gives back what the program printed.
        public static string Run(string root, string gestures, string folder = null)
        {
            var psi = new ProcessStartInfo("mono", "\"" + Path.Combine(folder ?? Folder, "devenv.exe") + "\" \"" + Path.Combine(root, "P.sln") + "\"")
            {
                UseShellExecute = false, RedirectStandardInput = true, RedirectStandardOutput = true
            };
            using (Process p = Process.Start(psi))
            {
                p.StandardInput.Write(gestures + "\nquit\n");
                p.StandardInput.Close();
                string output = p.StandardOutput.ReadToEnd();
                if (!p.WaitForExit(120000))
                    p.Kill();
                return output;
            }
        }
    }
}
