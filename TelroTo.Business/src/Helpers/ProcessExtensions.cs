using System.Diagnostics;
using System.IO;

namespace TelroTo.Business.Helpers
{
    /// <summary>
    /// Starts a program for the user at the desktop after an installation (SecurityDesk, ConfigTool).
    /// The process is started in the caller's session with the given arguments and working folder
    /// (the program's own folder when none is given), shown or hidden.
    /// </summary>
    public static class ProcessExtensions
    {
        public static Process StartProcessAsCurrentUser(string applicationPath, string arguments, string workingDirectory, bool visible)
        {
            var startInfo = new ProcessStartInfo(applicationPath, arguments ?? string.Empty)
            {
                WorkingDirectory = workingDirectory ?? Path.GetDirectoryName(applicationPath) ?? string.Empty,
                UseShellExecute = false,
                CreateNoWindow = !visible,
                WindowStyle = visible ? ProcessWindowStyle.Normal : ProcessWindowStyle.Hidden
            };
            return Process.Start(startInfo);
        }
    }
}
