// Stand-in for the host platform's version and platform information (Lantedor.Utils.LantedorAssemblyVersioning):
// the operating system this process runs on.
using System;
using System.IO;

namespace Lantedor.Utils
{
    public static class LantedorAssemblyVersioning
    {
        public static OperatingSystemFamily OperatingSystemType
        {
            get
            {
                switch (Environment.OSVersion.Platform)
                {
                    case PlatformID.Unix:
                        // Mono reports Unix on macOS as well; only macOS has /System/Library.
                        return Directory.Exists("/System/Library") ? OperatingSystemFamily.MacOS : OperatingSystemFamily.Linux;
                    case PlatformID.MacOSX:
                        return OperatingSystemFamily.MacOS;
                    default:
                        return OperatingSystemFamily.Windows;
                }
            }
        }
    }
}
