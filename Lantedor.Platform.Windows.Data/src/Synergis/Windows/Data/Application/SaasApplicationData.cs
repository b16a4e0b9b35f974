using System;
using System.Diagnostics;
using System.IO;

namespace Lantedor.Synergis.Windows.Data.Application
{
    /// <summary>
    /// This class allows you to customize the information about your application.
    /// This class customize platform product version to what fileversion is.
    /// </summary>
    public abstract class SaasApplicationData : PlatformApplicationData
    {
        /// <summary>
        /// Fetch assembly version, use what is shown in info bubble as info and copy paste button
        /// </summary>
        public override string? ProductVersion { get; }

        public SaasApplicationData()
        {
            // Read once at construction, so ProductVersion stays fixed for the object's lifetime.
            ProductVersion = ExtractProductVersion();
        }

        /// <summary>
        /// Fetch the assembly version, use what is shown in info bubble as info and copy paste button.
        /// 
        /// This is not using Assembly version since failing to retrieve Assembly version throws an Exception.
        /// Assembly version is formatted as "Major.Minor.Build.Revision". It does not support the suffix "*-optionnal text*".
        /// Except it is offical released assembly
        /// </summary>
        /// <returns>Version extracted from exe file. May be null</returns>
        private static string? ExtractProductVersion()
        {
            // Any failure while reading the version yields null instead of an exception from the
            // constructor.
            try
            {
                // Uses the file version of the running executable, which can carry a text suffix
                // that an assembly version cannot.
                var currentExePath = Process.GetCurrentProcess()?.MainModule?.FileName;
                if (!string.IsNullOrEmpty(currentExePath) && File.Exists(currentExePath))
                {
                    var entry = FileVersionInfo.GetVersionInfo(currentExePath);

                    return entry?.FileVersion;
                }
            }
            catch
            {
                // error occured
            }
            return null;
        }
    }
}
