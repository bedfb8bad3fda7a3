// Stands in for the Visual Studio SDK's managed package framework (MPF): ServiceProvider, a managed view of the IDE's OLE service provider.
using System;
using System.Runtime.InteropServices;
using IOleServiceProvider = Microsoft.VisualStudio.OLE.Interop.IServiceProvider;

namespace Microsoft.VisualStudio.Shell
{
    public class ServiceProvider : IServiceProvider, IDisposable
    {
        static Guid IID_IUnknown = new Guid("00000000-0000-0000-C000-000000000046");
        IOleServiceProvider provider;

        public ServiceProvider(IOleServiceProvider sp) { provider = sp; }

        // Asks the IDE for the service whose GUID is the type's GUID; null when it has none.
        public object GetService(Type serviceType)
        {
            if (provider == null || serviceType == null)
                return null;
            Guid sid = serviceType.GUID, iid = IID_IUnknown;
            IntPtr unk;
            if (ErrorHandler.Failed(provider.QueryService(ref sid, ref iid, out unk)) || unk == IntPtr.Zero)
                return null;
            try { return Marshal.GetObjectForIUnknown(unk); }
            finally { Marshal.Release(unk); }
        }

        public void Dispose() { provider = null; }
    }
}
