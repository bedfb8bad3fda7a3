using System;
using System.Diagnostics;
using System.Globalization;
using System.Runtime.InteropServices;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;

namespace fenvitor.VSVisioEditor
{
    // This attribute is used to register the information needed to show this package
    // in the Help/About dialog of Visual Studio.
    [InstalledProductRegistration(false, "#110", "#112", "1.0", IconResourceID = 400)]
	[ProvideEditorExtension(typeof(EditorFactory), ".vsd", 50, ProjectGuid = "{A2FE74E1-B743-11d0-AE1A-00A0C90FFFC3}", TemplateDir = @"..\..\Templates", NameResourceID = 105, DefaultName = "Visio Editor")]
	[ProvideKeyBindingTable(GuidList.guidVSVisioEditorEditorFactoryString, 102)]
    [DefaultRegistryRoot("Software\\Microsoft\\VisualStudio\\9.0")]
    [Guid(GuidList.guidVSVisioEditorPkgString)]
    // This attribute tells the shell that this package has a load key embedded in its resources.
    [ProvideLoadKey("Standard", "1.0", "Visio Editor", "Sample Vendor", 1)]
    [ProvideEditorLogicalView(typeof(EditorFactory), "{7651a703-06e5-11d1-8ebd-00a0c90f26ea}")]
    // This attribute is required to tell the IDE that this package will be loaded using VSPackage standard pattern.
    [PackageRegistration(UseManagedResourcesOnly = true)]
    // This attribute is needed to let the shell know that this package exposes some menus.
	[ProvideMenuResource(1000, 1)]
	public sealed class VSVisioEditorPackage : Package
    {
        /// <summary>
        /// Default constructor of the package. Inside this method you can place any initialization code that does not require any Visual Studio service
        /// because at this point the package object is created but not sited yet inside Visual Studio environment. The place to do all the other initialization is the Initialize method.
        /// </summary>
        public VSVisioEditorPackage()
        {
            // The package is not sited yet, so only work that needs no IDE service can go here.
            Trace.WriteLine(String.Format(CultureInfo.CurrentCulture, "Entering constructor for: {0}", this.ToString()));
        }


        /////////////////////////////////////////////////////////////////////////////
        // Overriden Package Implementation
        #region Package Members

        /// <summary>
        /// Initialization of the package; this method is called right after the package is sited, so this is the place
        /// where you can put all the initialization code that rely on services provided by VisualStudio.
        /// </summary>
        protected override void Initialize()
        {
            Trace.WriteLine(String.Format(CultureInfo.CurrentCulture, "Entering Initialize() of: {0}", this.ToString()));
            // base.Initialize runs before the factory is registered, so the package's own setup is
            // complete first. The factory registered next serves .vsd files, which the
            // ProvideEditorExtension attribute above maps to it with priority 50.
            base.Initialize();


            // Register the editor factory.
            RegisterEditorFactory(new EditorFactory(this));
        }
        #endregion

    }
}
