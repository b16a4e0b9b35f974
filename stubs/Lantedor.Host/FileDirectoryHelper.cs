// Stand-in for the host platform's file and folder path checks.
using System;
using System.IO;

namespace Lantedor
{
    public static class FileDirectoryHelper
    {
        /// <summary>Whether the text is a well-formed path (no invalid characters, resolvable to a full path).</summary>
        public static bool IsValid(string path)
        {
            if (string.IsNullOrWhiteSpace(path) || path.IndexOfAny(Path.GetInvalidPathChars()) >= 0)
                return false;
            try
            {
                Path.GetFullPath(path);
                return true;
            }
            catch (Exception e) when (e is ArgumentException || e is NotSupportedException || e is PathTooLongException || e is System.Security.SecurityException)
            {
                return false;
            }
        }
    }
}
