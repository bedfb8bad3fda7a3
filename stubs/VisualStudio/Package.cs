// Stands in for the Visual Studio SDK's managed package framework (MPF): Package, the base of a VSPackage.
using System;
using Microsoft.VisualStudio.OLE.Interop;
using Microsoft.VisualStudio.Shell.Interop;

namespace Microsoft.VisualStudio.Shell
{
    public abstract class Package : IVsPackage, System.IServiceProvider
    {
        ServiceProvider site;

        // The IDE sites the package, then the package initializes itself with the IDE's services at hand.
        int IVsPackage.SetSite(Microsoft.VisualStudio.OLE.Interop.IServiceProvider psp)
        {
            site = new ServiceProvider(psp);
            Initialize();
            return VSConstants.S_OK;
        }

        protected virtual void Initialize() { }

        protected object GetService(Type serviceType) { return site == null ? null : site.GetService(serviceType); }
        object System.IServiceProvider.GetService(Type serviceType) { return GetService(serviceType); }

        // Hands the factory to the IDE under the factory class's GUID.
        protected void RegisterEditorFactory(IVsEditorFactory factory)
        {
            IVsRegisterEditors registerEditors = (IVsRegisterEditors)GetService(typeof(SVsRegisterEditors));
            Guid editorGuid = factory.GetType().GUID;
            uint cookie;
            ErrorHandler.ThrowOnFailure(registerEditors.RegisterEditor(ref editorGuid, factory, out cookie));
        }

        int IVsPackage.QueryClose(out int pfCanClose) { pfCanClose = 1; return VSConstants.S_OK; }
        int IVsPackage.Close() { site = null; return VSConstants.S_OK; }
        int IVsPackage.GetAutomationObject(string pszPropName, out object ppDisp) { ppDisp = null; return VSConstants.E_NOTIMPL; }
        int IVsPackage.CreateTool(ref Guid rguidPersistenceSlot) { return VSConstants.E_NOTIMPL; }
        int IVsPackage.ResetDefaults(uint grfFlags) { return VSConstants.E_NOTIMPL; }
        int IVsPackage.GetPropertyPage(ref Guid rguidPage, VSPROPSHEETPAGE[] ppage) { return VSConstants.E_NOTIMPL; }
    }
}
