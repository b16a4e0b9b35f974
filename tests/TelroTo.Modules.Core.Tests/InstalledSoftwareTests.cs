/*
 * Writes five product registrations under a random test key of the current user's registry, one
 * subkey per product, each named by its braced product code. InstalledPackageRegistry reads them
 * back and is given a delegate that opens the key, not an open key. The first test reads versions
 * and features through the software service. The second reads products with their Ids and install
 * locations through UpdaterServiceFacade. Dispose deletes the whole tree.
 */
using System;
using System.Linq;
using Microsoft.Win32;
using TelroTo.Common;
using TelroTo.Modules.Core.Facades;
using TelroTo.Modules.Core.PackageInstaller;
using TelroTo.Modules.Core.Services;
using Xunit;

namespace TelroTo.Modules.Core.Tests
{
    /// <summary>
    /// The installer's registrations, written under a test key of the current user's registry (Mono's own
    /// store here) in the layout of the uninstall key.
    /// </summary>
    public sealed class InstalledSoftwareTests : IDisposable
    {
        /// <summary>
        /// Static, so the value stays the same across the tests of the class and the second test
        /// can find this registration by Id.
        /// </summary>
        private static readonly Guid SecurityCenterCode = Guid.NewGuid();
        /// <summary>
        /// A new key for each test instance; both Register and Dispose work under it.
        /// </summary>
        private readonly string _keyPath = @"Software\TelroToCoreTests\" + Guid.NewGuid().ToString("N");
        private readonly InstalledPackageRegistry _registry;

        public InstalledSoftwareTests()
        {
            Register(SecurityCenterCode, "Lantedor Security Center", "5.10.2.0", "Lantedor Inc.", "/opt/lantedor/sc", "Server;ConfigTool");
            Register(Guid.NewGuid(), "Lantedor Security Center", "5.9.0.0", "Lantedor Inc.", null, "Server");
            Register(Guid.NewGuid(), "Lantedor Update Service", "2.3.0.0", "Lantedor Inc.", null, null);
            Register(Guid.NewGuid(), "Lantedor Plate Reader Toolkit", "1.2", "Lantedor Inc.", null, null);
            Register(Guid.NewGuid(), "Other Vendor Viewer", "9.0", "Other Vendor", null, null);
            _registry = new InstalledPackageRegistry(() => Registry.CurrentUser.OpenSubKey(_keyPath));
        }

        [Fact]
        public void Known_products_are_typed_by_name_with_their_newest_version_and_the_others_are_additional()
        {
            var service = new LantedorSoftwareService(_registry);

            Assert.Equal(new Version(5, 10, 2, 0), service.GetSecurityCenterVersion());
            Assert.Equal(new Version(2, 3, 0, 0), service.GetInstalledSoftwareVersions()[InstalledSoftwareType.UpdateService]);
            Assert.Equal("1.2", Assert.Single(service.GetAdditionalSoftwareVersions(), p => p.Key == "Lantedor Plate Reader Toolkit").Value.ToString());
            Assert.DoesNotContain("Other Vendor Viewer", service.GetAdditionalSoftwareVersions().Keys);
            Assert.Equal("Server;ConfigTool", service.SecurityCenterInstalledFeatures());
        }

        [Fact]
        public void Installed_products_carry_their_product_code_and_install_folder()
        {
            var products = new UpdaterServiceFacade(_registry).GetInstalledProducts().ToList();

            // Five registrations were written, but four products come back.
            Assert.Equal(4, products.Count);
            var securityCenter = products.Single(p => p.Id == SecurityCenterCode);
            // The location was stored without a trailing slash; the product's Uri shows it as a
            // folder path ending in one.
            Assert.Equal("/opt/lantedor/sc/", securityCenter.InstallLocation.LocalPath);
            Assert.Null(products.First(p => p.Name == "Lantedor Update Service").InstallLocation);
        }

        private void Register(Guid productCode, string name, string version, string publisher, string location, string features)
        {
            // CreateSubKey also creates any missing parent keys, so the first call creates the
            // test key as well.
            using (var key = Registry.CurrentUser.CreateSubKey(_keyPath + @"\" + productCode.ToString("B")))
            {
                key.SetValue("DisplayName", name);
                key.SetValue("DisplayVersion", version);
                key.SetValue("Publisher", publisher);
                if (location != null) key.SetValue("InstallLocation", location);
                if (features != null) key.SetValue("InstalledFeatures", features);
            }
        }

        public void Dispose()
        {
            // false means no exception is thrown if the key was never created or is already gone.
            Registry.CurrentUser.DeleteSubKeyTree(_keyPath, false);
        }
    }
}
