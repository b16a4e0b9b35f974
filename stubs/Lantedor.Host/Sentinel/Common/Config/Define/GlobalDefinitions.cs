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

        /// <summary>The product's legacy command line key. The real constant is not in this tree and none is made up:
        /// it has no value, so the legacy decryption path fails.</summary>
        public static string CryptoKey => null;

        /// <summary>The product's legacy command line vector; no value, like <see cref="CryptoKey"/>.</summary>
        public static string CryptoVector => null;
    }
}
