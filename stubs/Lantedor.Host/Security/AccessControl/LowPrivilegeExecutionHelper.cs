// Stand-in for the host platform's helper that lets a process without administrator rights write its files:
// it keeps the folders the process is to write in.
using System.Collections.Generic;

namespace Lantedor.Security.AccessControl
{
    public static class LowPrivilegeExecutionHelper
    {
        private static readonly List<string> s_writableFolders = new List<string>();

        public static IReadOnlyList<string> WritableFolders
        {
            get { lock (s_writableFolders) return s_writableFolders.ToArray(); }
        }

        public static void OverrideWritableFolder(string folder)
        {
            lock (s_writableFolders)
            {
                if (!s_writableFolders.Contains(folder))
                    s_writableFolders.Add(folder);
            }
        }
    }
}
