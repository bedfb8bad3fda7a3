// Stands in for the lookup of running Visual Studio instances (on Windows, through the running object table).
using System.Collections;
using System.Diagnostics;

namespace Microsoft.VisualStudio.Shell
{
    public static class Msdev
    {
        static readonly Hashtable instances = new Hashtable();

        // An IDE adds its automation object (DTE) when it starts.
        public static void AddIDEInstance(object dte)
        {
            lock (instances)
                instances["!VisualStudio.DTE.9.0:" + Process.GetCurrentProcess().Id + ":" + instances.Count] = dte;
        }

        // Key: the instance's moniker; value: its DTE. Every instance here has its solution open.
        public static Hashtable GetIDEInstances(bool openSolutionsOnly)
        {
            lock (instances)
                return new Hashtable(instances);
        }
    }
}
