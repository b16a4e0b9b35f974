// Stand-in for the host platform's file and folder helper.
using System;
using System.IO;

namespace Lantedor.Utils
{
    public static class FileDirectoryHelper
    {
        /// <summary>True when the path is a well-formed rooted path (it need not exist).</summary>
        public static bool IsValid(string path)
        {
            if (string.IsNullOrWhiteSpace(path) || path.IndexOfAny(Path.GetInvalidPathChars()) >= 0)
                return false;
            try
            {
                return Path.IsPathRooted(path) && Path.GetFullPath(path).Length > 0;
            }
            catch (Exception ex) when (ex is ArgumentException || ex is NotSupportedException || ex is PathTooLongException)
            {
                return false;
            }
        }
    }
}
