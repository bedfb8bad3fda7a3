/*
 * Runs the Visual Studio 2008 environment with /setup during install, then moves
 * AgentServicePlatform.zip into the user's project templates folder once install finishes. The
 * environment path comes from the registry. The zip comes from the working directory if it exists
 * there, otherwise from the IDE folder under Program Files.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Configuration.Install;
using System.Diagnostics;
using System.IO;

using Microsoft.Win32;

namespace DevenvSetupCustomAction {
	[RunInstaller(true)]
	public class DevenvSetup : Installer {
		public DevenvSetup() {
			InitializeComponent();
		}

		public override void Install(IDictionary stateSaver) {
			base.Install(stateSaver);

			// If the key or its EnvironmentPath value is missing, this step is skipped without
			// failing the install.
			using (RegistryKey setupKey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\VisualStudio\9.0\Setup\VS")) {
				if (null != setupKey) {
					string path = Convert.ToString(setupKey.GetValue("EnvironmentPath"));
					if (!String.IsNullOrEmpty(path)) {
						using (Process setup = Process.Start(path, "/setup")) {
							// Waiting makes the install step finish only after the /setup run has
							// ended.
							setup.WaitForExit();
						}
					}
				}
			}
		}

		protected override void OnAfterInstall(IDictionary savedState) {
			base.OnAfterInstall(savedState);

			string pathSource = null;
			string pathTarget = null;
			
			// Get templates directory
			string rootDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
			string directory = @"Visual Studio 2008\Templates\ProjectTemplates";

			string[] dirs = Directory.GetDirectories(rootDirectory, directory, SearchOption.TopDirectoryOnly);

			// The last directory returned is kept. With none returned, pathTarget stays null and
			// the install is aborted below.
			foreach (string dir in dirs) {
				pathTarget = dir;
			}
			if (pathTarget == null)
				throw new InstallException("No templates folder: " + Path.Combine(rootDirectory, directory));

			// Get visual studio directory 
			rootDirectory = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles);
			directory = @"Microsoft Visual Studio 9.0\Common7\IDE";

			dirs = Directory.GetDirectories(rootDirectory, directory, SearchOption.TopDirectoryOnly);

			foreach (string dir in dirs) {
				pathSource = dir;
			}
			
			pathTarget += @"\AgentServicePlatform.zip";
			
			// File.Move throws when the target exists, so any earlier copy is removed first.
			if (File.Exists(pathTarget))
				File.Delete(pathTarget);
			
			pathSource += @"\AgentServicePlatform.zip";
			
			// A zip in the working directory takes precedence over the IDE copy.
			if (File.Exists("AgentServicePlatform.zip")) {
				pathSource = "AgentServicePlatform.zip";
			}

			File.Move(pathSource, pathTarget);
		}

		protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		
		private System.ComponentModel.IContainer components = null;

		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
		}
	}
}
