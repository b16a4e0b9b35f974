using System;

namespace Lantedor.Platform.Windows.Controls.RemoteBrowser.IO
{
    /// <summary>
    /// Path checks of the Windows shell, done in managed code so they give the same answer on every platform.
    /// </summary>
    internal static class Win32
    {
        /// <summary>
        /// Whether the path is in UNC form (\\server\share...), as the shell's PathIsUNC answers: a path starting with two
        /// backslashes, except a \\?\ long path that does not continue with UNC\.
        /// </summary>
        internal static bool PathIsUNC(string path)
        {
            if (string.IsNullOrEmpty(path))
                return false;
            if (path.StartsWith(@"\\?\", StringComparison.Ordinal))
                return path.StartsWith(@"\\?\UNC\", StringComparison.OrdinalIgnoreCase);
            return path.StartsWith(@"\\", StringComparison.Ordinal);
        }
    }
}
