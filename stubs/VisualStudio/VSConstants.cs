// Stands in for the Visual Studio SDK's managed package framework (MPF): the VSConstants and ErrorHandler members the editor uses.
using System;
using System.Runtime.InteropServices;
using Microsoft.VisualStudio.Shell.Interop;

namespace Microsoft.VisualStudio
{
    public static class VSConstants
    {
        public const int S_OK = 0;
        public const int S_FALSE = 1;
        public const int E_NOTIMPL = unchecked((int)0x80004001);
        public const int E_INVALIDARG = unchecked((int)0x80070057);
        public const int VS_E_INCOMPATIBLEDOCDATA = unchecked((int)0x80041FEA);
        public const uint CEF_OPENFILE = (uint)__VSCREATEEDITORFLAGS.CEF_OPENFILE;
        public const uint CEF_SILENT = (uint)__VSCREATEEDITORFLAGS.CEF_SILENT;
        // The primary logical view is the null GUID.
        public static readonly Guid LOGVIEWID_Primary = Guid.Empty;
    }

    public static class ErrorHandler
    {
        public static bool Failed(int hr) { return hr < 0; }
        public static bool Succeeded(int hr) { return hr >= 0; }
        public static int ThrowOnFailure(int hr)
        {
            if (Failed(hr))
                Marshal.ThrowExceptionForHR(hr);
            return hr;
        }
    }
}
