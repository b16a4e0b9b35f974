using System;
using System.Collections.Generic;
using Microsoft.Win32;

namespace TelroTo.Modules.Core.PackageInstaller
{
    /// <summary>
    /// Reads the packages the installer registered: the subkeys of the uninstall key (one per product
    /// code) with their DisplayName, DisplayVersion, Publisher, InstallLocation and InstalledFeatures values.
    /// Under Mono the registry is Mono's own store.
    /// </summary>
    public class InstalledPackageRegistry
    {
        public const string UninstallKeyPath = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall";
        public const string Publisher = "Lantedor";

        private readonly Func<RegistryKey> _openUninstallKey;

        public InstalledPackageRegistry()
            : this(() => Registry.LocalMachine.OpenSubKey(UninstallKeyPath))
        {
        }

        public InstalledPackageRegistry(Func<RegistryKey> openUninstallKey)
        {
            _openUninstallKey = openUninstallKey;
        }

        /// <summary>
        /// The packages of this publisher whose key name is a product code; entries without a name are skipped.
        /// </summary>
        public IList<InstalledPackage> GetPublisherPackages()
        {
            var packages = new List<InstalledPackage>();
            using (var uninstallKey = _openUninstallKey())
            {
                if (uninstallKey == null)
                {
                    return packages;
                }

                foreach (var subKeyName in uninstallKey.GetSubKeyNames())
                {
                    if (!Guid.TryParse(subKeyName, out var productCode))
                    {
                        continue;
                    }

                    using (var packageKey = uninstallKey.OpenSubKey(subKeyName))
                    {
                        var name = packageKey?.GetValue("DisplayName") as string;
                        var publisher = packageKey?.GetValue("Publisher") as string;
                        if (string.IsNullOrWhiteSpace(name) || publisher == null ||
                            publisher.IndexOf(Publisher, StringComparison.OrdinalIgnoreCase) < 0)
                        {
                            continue;
                        }

                        Version.TryParse(packageKey.GetValue("DisplayVersion") as string, out var version);
                        packages.Add(new InstalledPackage
                        {
                            ProductCode = productCode,
                            DisplayName = name,
                            DisplayVersion = version,
                            Publisher = publisher,
                            InstallLocation = packageKey.GetValue("InstallLocation") as string,
                            InstalledFeatures = packageKey.GetValue("InstalledFeatures") as string
                        });
                    }
                }
            }
            return packages;
        }
    }
}
