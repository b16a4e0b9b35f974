using System;

namespace TelroTo.Modules.Core.PackageInstaller
{
    /// <summary>
    /// A package that the installer registered on this machine (one entry of the uninstall list).
    /// </summary>
    public class InstalledPackage
    {
        public Guid ProductCode { get; set; }
        public string DisplayName { get; set; }
        public Version DisplayVersion { get; set; }
        public string Publisher { get; set; }
        public string InstallLocation { get; set; }
        public string InstalledFeatures { get; set; }
    }
}
