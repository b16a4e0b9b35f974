// Stand-in for the host platform's global definitions: plug-in files are looked up beside the running program.
using System;
using System.Collections.Generic;
using System.IO;

namespace Lantedor.Sentinel.Common.Config.Define
{
    public static class GlobalDefinitions
    {
        /// <summary>The folder plug-ins are searched in; the program's own folder unless set.</summary>
        public static string PluginFolder { get; set; } = AppDomain.CurrentDomain.BaseDirectory;

        /// <summary>Files of the plug-in folder matching <paramref name="pattern"/>.</summary>
        public static IEnumerable<string> RetrievePluginAssemblies(string pattern)
            => Directory.Exists(PluginFolder) ? Directory.GetFiles(PluginFolder, pattern) : new string[0];
    }
}
