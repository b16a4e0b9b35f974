using System;
using System.Diagnostics;
using System.IO;
using Lantedor.Platform.Interfaces.Security;

namespace Lantedor.Platform.Windows.Data.Updates
{
    /// <summary>
    /// Checks and installs a downloaded client installer (a Windows Installer package).
    /// </summary>
    public static class UpdatesManager
    {
        /// <summary>The signature every Windows Installer package starts with (a compound document header).</summary>
        private static readonly byte[] s_msiSignature = { 0xD0, 0xCF, 0x11, 0xE0, 0xA1, 0xB1, 0x1A, 0xE1 };

        /// <summary>
        /// Whether the file exists and starts with the Windows Installer package signature.
        /// </summary>
        public static bool IsValidMsiFile(string filePath)
        {
            if (string.IsNullOrEmpty(filePath) || !File.Exists(filePath))
            {
                return false;
            }

            var header = new byte[s_msiSignature.Length];
            using (var stream = File.OpenRead(filePath))
            {
                int read = 0;
                while (read < header.Length)
                {
                    int count = stream.Read(header, read, header.Length - read);
                    if (count == 0)
                    {
                        return false;
                    }
                    read += count;
                }
            }

            for (int i = 0; i < header.Length; i++)
            {
                if (header[i] != s_msiSignature[i])
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Starts the Windows Installer on the package, into the given directory when one is given. The credentials are not
        /// passed to the installer. Returns whether the installer started (and, when waiting, whether it ended with success).
        /// </summary>
        public static bool Install(string msiFilePath, Version version, string directory, ILoginCredential credentials, bool quiet, bool waitForExit)
        {
            if (!IsValidMsiFile(msiFilePath))
            {
                return false;
            }

            string arguments = "/i \"" + msiFilePath + "\"";
            if (!string.IsNullOrEmpty(directory))
            {
                arguments += " INSTALLDIR=\"" + directory + "\"";
            }
            if (quiet)
            {
                arguments += " /qn";
            }

            try
            {
                using (var process = Process.Start(new ProcessStartInfo("msiexec.exe", arguments) { UseShellExecute = true }))
                {
                    if (process == null)
                    {
                        return false;
                    }
                    if (waitForExit)
                    {
                        process.WaitForExit();
                        return process.ExitCode == 0;
                    }
                    return true;
                }
            }
            catch (System.ComponentModel.Win32Exception)
            {
                // No Windows Installer on this machine.
                return false;
            }
        }
    }
}
