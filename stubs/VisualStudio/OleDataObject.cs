// Stands in for the Visual Studio SDK's managed package framework (MPF): OleDataObject, data keyed by type that travels as an OLE data object (e.g. a toolbox item).
using System;
using System.Collections;
using Microsoft.VisualStudio.OLE.Interop;

namespace Microsoft.VisualStudio.Shell
{
    public class OleDataObject : IDataObject
    {
        readonly Hashtable data;

        public OleDataObject() { data = new Hashtable(); }

        // Views the data of a data object handed back by the IDE (the one given to it, in this host).
        public OleDataObject(IDataObject dataObject)
        {
            OleDataObject source = dataObject as OleDataObject;
            data = source != null ? source.data : new Hashtable();
        }

        public void SetData(Type format, object value) { data[format.FullName] = value; }
        public bool GetDataPresent(Type format) { return data.ContainsKey(format.FullName); }
        public object GetData(Type format) { return data[format.FullName]; }

        // Clipboard-format access is not used by the editor or this host.
        void IDataObject.GetData(FORMATETC[] pformatetcIn, STGMEDIUM[] pRemoteMedium) { throw new NotImplementedException(); }
        void IDataObject.GetDataHere(FORMATETC[] pFormatetc, STGMEDIUM[] pRemoteMedium) { throw new NotImplementedException(); }
        int IDataObject.QueryGetData(FORMATETC[] pFormatetc) { return VSConstants.E_NOTIMPL; }
        int IDataObject.GetCanonicalFormatEtc(FORMATETC[] pformatectIn, FORMATETC[] pformatetcOut) { return VSConstants.E_NOTIMPL; }
        void IDataObject.SetData(FORMATETC[] pFormatetc, STGMEDIUM[] pmedium, int fRelease) { throw new NotImplementedException(); }
        int IDataObject.EnumFormatEtc(uint dwDirection, out IEnumFORMATETC ppenumFormatEtc) { ppenumFormatEtc = null; return VSConstants.E_NOTIMPL; }
        int IDataObject.DAdvise(FORMATETC[] pFormatetc, uint ADVF, IAdviseSink pAdvSink, out uint pdwConnection) { pdwConnection = 0; return VSConstants.E_NOTIMPL; }
        void IDataObject.DUnadvise(uint dwConnection) { }
        int IDataObject.EnumDAdvise(out IEnumSTATDATA ppenumAdvise) { ppenumAdvise = null; return VSConstants.E_NOTIMPL; }
    }
}
