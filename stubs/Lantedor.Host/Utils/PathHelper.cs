// Stand-in for the host platform's path helper.
using System;
using System.IO;

namespace Lantedor.Utils
{
    public static class PathHelper
    {
        /// <summary>The path with its environment variables expanded, rooted at the application's folder when relative.</summary>
        public static string BuildFullPath(string path)
        {
            if (string.IsNullOrEmpty(path))
                return path;
            string expanded = Environment.ExpandEnvironmentVariables(path);
            return Path.IsPathRooted(expanded) ? expanded : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, expanded);
        }
    }
}
