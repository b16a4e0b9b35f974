using System.Collections.Generic;
using System.IO;

namespace Lantedor.Platform.Windows.Controls.RemoteBrowser
{
    /// <summary>
    /// Helper to get path string.
    /// </summary>
    public static class PathHelper
	{
        /// <summary>
        /// Gets the path (formatted with the correct directory separator at the end of the string).
        /// </summary>
        public static string GetPath(string path)
        {
            string resultPath = null;

            if (!string.IsNullOrEmpty(path))
            {
                // Appends a separator only when missing, so "C:" becomes "C:\" and "C:\" stays as
                // it is.
                resultPath = path[path.Length - 1] == Path.DirectorySeparatorChar ? path : path + Path.DirectorySeparatorChar;
            }

            return resultPath;
        }

        /// <summary>
        /// Gets the drive name (left of the first directory).
        /// </summary>
        public static string GetDriveName(string path)
        {
            string result = null;

            if (!string.IsNullOrEmpty(path))
            {
                // Removes every separator, not just the trailing one, so "C:\" becomes "C:".
                result = path.Replace(Path.DirectorySeparatorChar.ToString(), string.Empty);
            }

            return result;
        }

        /// <summary>
        /// Gets a list of folders and files for the specified path.
        /// </summary>
        public static List<string> GetPathAsList(string path)
        {
            List<string> result = null;

            if (!string.IsNullOrEmpty(path))
            {
                result = new List<string>(path.Split(Path.DirectorySeparatorChar));
                // Split leaves empty entries for leading, trailing or doubled separators;
                // "C:\a\\b\" becomes "C:", "a", "b".
                result.RemoveAll(s => s == string.Empty);
            }

            return result;
        }

        /// <summary>
        /// Gets the relative path.
        /// </summary>
        public static string GetRelativePath(string path, string relativeTo)
        {
            string result = null;

            if (!string.IsNullOrEmpty(path))
            {
                // Removes every occurrence of relativeTo, not only a leading prefix; an empty
                // relativeTo makes Replace throw.
                result = path.Replace(relativeTo, string.Empty);
            }

            return result;
        }
    }
}
