/*
 * Turns every package in the registry's publisher list into a Product. The recorded install folder
 * becomes a folder URI. The list is built in full on each call, so callers get new Product objects
 * every time.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using TelroTo.Modules.Core.Models;
using TelroTo.Modules.Core.PackageInstaller;

namespace TelroTo.Modules.Core.Facades
{
    /// <summary>
    /// Installed products from the installer's registrations: the product code is the product's id, and
    /// the install folder its location (null when the installer recorded none).
    /// </summary>
    public class UpdaterServiceFacade : IUpdaterServiceFacade
    {
        private readonly InstalledPackageRegistry _registry;

        public UpdaterServiceFacade()
            : this(new InstalledPackageRegistry())
        {
        }

        public UpdaterServiceFacade(InstalledPackageRegistry registry)
        {
            _registry = registry;
        }

        public IEnumerable<Product> GetInstalledProducts()
        {
            return _registry.GetPublisherPackages().Select(package => new Product
            {
                Id = package.ProductCode,
                Name = package.DisplayName,
                Version = package.DisplayVersion,
                InstallLocation = ToFolderUri(package.InstallLocation)
            }).ToList();
        }

        private static Uri ToFolderUri(string installLocation)
        {
            // Relative paths are dropped along with empty ones, because building a Uri from a
            // relative path would throw.
            if (string.IsNullOrWhiteSpace(installLocation) || !Path.IsPathRooted(installLocation))
            {
                return null;
            }
            var folder = installLocation.EndsWith(Path.DirectorySeparatorChar.ToString()) ? installLocation : installLocation + Path.DirectorySeparatorChar;
            return new Uri(folder);
        }
    }
}
