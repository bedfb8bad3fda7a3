using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace DevenvSetupCustomAction.Tests
{
    // Runs the custom action the way the installer host does: Mono's installutil on the built assembly,
    // with a registry of the test's own (MONO_REGISTRY_PATH) whose Visual Studio key points at the devenv stand-in.
    public class DevenvSetupTests
    {
        static string Here => AppDomain.CurrentDomain.BaseDirectory;

        static string RunInstallUtil(string environmentPath)
        {
            string registry = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            if (environmentPath != null)
            {
                string key = Path.Combine(registry, "LocalMachine", "software", "microsoft", "visualstudio", "9.0", "setup", "vs");
                Directory.CreateDirectory(key);
                File.WriteAllText(Path.Combine(key, "values.xml"),
                    "<values><value name=\"EnvironmentPath\" type=\"string\">" + environmentPath + "</value></values>");
            }
            // installutil takes an argument starting with '/' for a switch, so the assembly is named from its own folder.
            var psi = new ProcessStartInfo("mono", "/usr/lib/mono/4.5/installutil.exe DevenvSetupCustomAction.dll")
            {
                UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true, WorkingDirectory = Here
            };
            psi.EnvironmentVariables["MONO_REGISTRY_PATH"] = registry;
            using (Process p = Process.Start(psi))
            {
                string output = p.StandardOutput.ReadToEnd() + p.StandardError.ReadToEnd();
                p.WaitForExit();
                return output;
            }
        }

        [Fact]
        public void InstallStartsTheIdeWithSetupAndWaitsForIt()
        {
            string output = RunInstallUtil(Path.Combine(Here, "devenv.exe"));
            Assert.Contains("devenv: /setup", output);
            // The template move after it cannot complete here (no templates or Program Files folder on Mono/Linux), so installutil rolls back.
            Assert.True(output.IndexOf("devenv: /setup") < output.IndexOf("OnAfterInstall"));
        }

        [Theory]
        [InlineData(null)]
        [InlineData("")]
        public void InstallWithoutTheIdePathStartsNothing(string environmentPath)
        {
            string output = RunInstallUtil(environmentPath);
            Assert.DoesNotContain("devenv: /setup", output);
        }
    }
}
