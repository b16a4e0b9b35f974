// Stand-in for the platform's plug-in installer: the client plug-in modules installed (no installation registry exists here, so none is) (Lantedor.Platform.Common.Core.PluginInstaller.PluginInstaller).
using System.Collections.Generic;

namespace Lantedor.Platform.Common.Core.PluginInstaller
{
    public static class PluginInstaller
    {
        /// <summary>The file paths of the installed client plug-in modules.</summary>
        public static List<string> GetClientModules()
        {
            return new List<string>();
        }
    }
}
