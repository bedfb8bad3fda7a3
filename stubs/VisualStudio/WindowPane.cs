// Stands in for the Visual Studio SDK's managed package framework (MPF): WindowPane, a document or tool window's content.
using System;
using System.Windows.Forms;
using Microsoft.VisualStudio.OLE.Interop;
using Microsoft.VisualStudio.Shell.Interop;

namespace Microsoft.VisualStudio.Shell
{
    public abstract class WindowPane : IVsWindowPane, System.IServiceProvider, IDisposable
    {
        System.IServiceProvider parentProvider;
        ServiceProvider site;

        protected WindowPane(System.IServiceProvider provider) { parentProvider = provider; }

        public virtual IWin32Window Window { get { return null; } }

        // The IDE sites the pane, then the pane initializes itself with the IDE's services at hand.
        int IVsWindowPane.SetSite(Microsoft.VisualStudio.OLE.Interop.IServiceProvider psp)
        {
            site = new ServiceProvider(psp);
            Initialize();
            return VSConstants.S_OK;
        }

        protected virtual void Initialize() { }

        protected object GetService(Type serviceType)
        {
            if (site != null)
                return site.GetService(serviceType);
            return parentProvider == null ? null : parentProvider.GetService(serviceType);
        }
        object System.IServiceProvider.GetService(Type serviceType) { return GetService(serviceType); }

        public void Dispose() { Dispose(true); }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing && site != null)
            {
                site.Dispose();
                site = null;
            }
        }

        int IVsWindowPane.CreatePaneWindow(IntPtr hwndParent, int x, int y, int cx, int cy, out IntPtr hwnd)
        {
            // The parent handle, position and size are ignored in this stub, while the MPF pane
            // places its window inside the given parent at those bounds.
            hwnd = Window == null ? IntPtr.Zero : Window.Handle;
            return VSConstants.S_OK;
        }
        int IVsWindowPane.ClosePane() { Dispose(); return VSConstants.S_OK; }
        int IVsWindowPane.GetDefaultSize(SIZE[] pSize) { return VSConstants.E_NOTIMPL; }
        int IVsWindowPane.LoadViewState(IStream pStream) { return VSConstants.E_NOTIMPL; }
        int IVsWindowPane.SaveViewState(IStream pStream) { return VSConstants.E_NOTIMPL; }
        int IVsWindowPane.TranslateAccelerator(MSG[] lpmsg) { return VSConstants.S_FALSE; }
    }
}
