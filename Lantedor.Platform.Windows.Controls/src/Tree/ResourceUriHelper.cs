/*
 * Builds a WPF pack URI to a resource inside an assembly, optionally naming the assembly version,
 * and lowercases the whole result.
 */
using System;
using System.Reflection;

namespace Lantedor.Platform.Windows.Controls.Tree
{
    public static class ResourceUriHelper
    {
        public static Uri BuildUri(Assembly assembly, string componentPath, bool versionSpecific = true, UriKind kind = UriKind.Absolute)
        {
            AssemblyName assemblyName = assembly.GetName();
            string path = versionSpecific
                ? $"/{assemblyName.Name};v{assemblyName.Version};component/{componentPath}"
                : $"/{assemblyName.Name};component/{componentPath}";

            if (kind != UriKind.Relative)
            {
                path = "pack://application:,,," + path;
            }
            return new Uri(path.ToLowerInvariant(), kind);
        }
    }
}
