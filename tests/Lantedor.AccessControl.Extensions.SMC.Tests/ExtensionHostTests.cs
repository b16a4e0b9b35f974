using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Lantedor.Platform.Common.Define;
using Lantedor.Sentinel.Common.Interfaces.DeviceExtension;
using Lantedor.Sentinel.DeviceExtension.SMC;
using Lantedor.Synergis.Common.Enumerations;
using SMCUnitExample.Host;
using TalrorixUnit;
using Xunit;

namespace Lantedor.AccessControl.Extensions.SMC.Tests
{
    /// <summary>The extension as the role creates and drives it (the example host), against the unit stand-in.</summary>
    public class ExtensionHostTests : IDisposable
    {
        private readonly UnitFixture m_unit = new UnitFixture();

        public void Dispose() => m_unit.Dispose();

        /// <summary>
        /// A null pinnedCertificate leaves the configuration unpinned, as on a first connection.
        /// </summary>
        private ExtensionHost Host(string requestBase, string pinnedCertificate = null)
            => new ExtensionHost(new UnitConfiguration { RequestBase = requestBase, Username = "operator", Password = "s3cret", PinnedCertificate = pinnedCertificate });

        [Fact]
        public async Task Extension_connects_to_the_unit_of_its_configuration_and_takes_over_its_stores()
        {
            using (var host = Host(m_unit.RequestBase))
            {
                var result = await host.ConnectAsync(CancellationToken.None);

                Assert.IsType<ExtensionConnectionResult.Connected>(result);
                // The descriptor's serial comes from the unit, and the unit's stores then belong
                // to this host's role GUID.
                Assert.Equal(m_unit.Smc.Serial, host.Extension.DeviceExtensionDescriptor.SerialNumber);
                Assert.Equal(host.RoleGuid.ToString(), m_unit.Smc.StoresOwner);
                host.Extension.StartProcessingEvents();
                // The synchronisation request is raised asynchronously once events are processed,
                // so the test polls up to 100 × 50 ms = 5 s for it.
                for (var i = 0; i < 100 && !host.Events.Events.Any(e => e is ExtensionEvent.OfflineSynchronizationRequested); i++)
                    await Task.Delay(50);
                Assert.Contains(host.Events.Events, e => e is ExtensionEvent.OfflineSynchronizationRequested r && r.Type == OfflineSynchronizationOperationType.All);
            }
        }

        [Fact]
        public void The_plugin_folder_scan_finds_the_smc_driver()
        {
            // Looks the descriptor up in the process-wide DeviceExtensionManager, which finds the
            // SMC driver by its extension type.
            Assert.IsType<SMCDescriptor>(Lantedor.Sentinel.DeviceExtension.DeviceExtensionManager.Instance.GetUnitDescriptor(ExtensionHost.SmcExtensionType));
            using (var host = Host(m_unit.RequestBase))
                Assert.IsType<SMCPluginDescriptor>(host.Plugin);
        }

        [Fact]
        public async Task A_configuration_without_account_lines_connects_with_the_drivers_default_account()
        {
            // This unit expects admin/talrorix, not the operator account of the other tests.
            // Connecting with a file that names no account proves the loaded configuration falls
            // back to those credentials.
            using (var unit = new UnitFixture(username: "admin", password: "talrorix"))
            {
                // Placed next to the unit's temporary folder so the name is unique; it is deleted
                // after the host is disposed.
                string file = unit.Folder + ".conf";
                File.WriteAllText(file, "RequestBase=" + unit.RequestBase + "\n");
                using (var host = new ExtensionHost(UnitConfiguration.Load(file)))
                    Assert.IsType<ExtensionConnectionResult.Connected>(await host.ConnectAsync(CancellationToken.None));
                File.Delete(file);
            }
        }

        [Fact]
        public async Task Offline_synchronisation_runs_its_stages_in_one_sync_session_and_finalizes_it()
        {
            using (var host = Host(m_unit.RequestBase))
            {
                await host.ConnectAsync(CancellationToken.None);

                // All stages must go through a single sync session recorded by the unit; the Value
                // true of that one session is checked as its finalisation.
                await host.SynchronizeAsync(host.EnrolUnit(), OfflineSynchronizationOperationType.All, CancellationToken.None);

                Assert.Equal(true, Assert.Single(m_unit.Smc.Syncs).Value);
                Assert.NotNull(m_unit.Smc.TimeZone);
                Assert.Equal("deleted", m_unit.Smc.Section("Doors"));
                Assert.Equal("committed", m_unit.Smc.Section("Stores/CardholderParents/Pages"));
            }
        }

        [Fact]
        public async Task First_https_connection_pins_the_units_certificate_and_a_connection_pinned_to_it_is_accepted()
        {
            var requestBase = m_unit.ServeTls();
            string pinned;
            // The first host has no pin, so it connects and records the certificate the unit
            // presented.
            using (var first = Host(requestBase))
            {
                Assert.IsType<ExtensionConnectionResult.Connected>(await first.ConnectAsync(CancellationToken.None));
                pinned = ((SMCDescriptor)first.Extension.DeviceExtensionDescriptor).CertificateID;
            }

            using (var again = Host(requestBase, pinned))
            {
                // The pin is the Base64 of the certificate's raw DER bytes, the same form Host
                // passes back in.
                Assert.Equal(Convert.ToBase64String(m_unit.Tls.Certificate.RawData), pinned);
                Assert.IsType<ExtensionConnectionResult.Connected>(await again.ConnectAsync(CancellationToken.None));
            }
        }

        [Fact]
        public async Task A_unit_presenting_another_certificate_than_the_pinned_one_is_refused()
        {
            var requestBase = m_unit.ServeTls();
            // Pins a self-signed certificate the unit does not present.
            using (var host = Host(requestBase, Convert.ToBase64String(TlsFront.SelfSigned("another unit").RawData)))
            {
                var result = await host.ConnectAsync(CancellationToken.None);

                Assert.IsType<ExtensionConnectionResult.Error>(result);
                // No store owner proves the refusal happened before the store takeover.
                Assert.Null(m_unit.Smc.StoresOwner);
            }
        }

        [Fact]
        public async Task Firmware_package_is_stored_on_the_unit_then_pushed_to_its_interface_module()
        {
            using (var host = Host(m_unit.RequestBase))
            {
                await host.ConnectAsync(CancellationToken.None);
                // The package bytes are opaque to the test; it only checks that they arrive
                // unchanged.
                var package = new byte[] { 0x53, 0x46, 0x56, 0x32, 1, 2, 3 };

                // With a stream and a name, the package is stored as the only file in the unit's
                // folder for this port, and the descriptor flags that the interface module still
                // needs it.
                Assert.True((await host.Extension.UpgradeFirmwareAsync(new MemoryStream(package), "SMC_10.3.0.0.bin", true)).Success);
                Assert.Equal(package, File.ReadAllBytes(System.IO.Directory.GetFiles(m_unit.Unit.UnitFolder(m_unit.Port)).Single()));
                Assert.True(((SMCDescriptor)host.Extension.DeviceExtensionDescriptor).InterfaceUpdateRequired);

                // A null stream and name push the stored package on to the onboard interface
                // module, after which the flag clears.
                Assert.True((await host.Extension.UpgradeFirmwareAsync(null, null, true)).Success);
                Assert.Equal(package, m_unit.Smc.InterfaceFirmware(SmcProtocol.OnboardInterface));
                Assert.False(((SMCDescriptor)host.Extension.DeviceExtensionDescriptor).InterfaceUpdateRequired);
            }
        }

        [Fact]
        public async Task A_unit_below_10_0_refuses_a_package_named_10_1_or_later_before_it_is_sent()
        {
            using (var old = new UnitFixture("9.5.0.0"))
            using (var host = Host(old.RequestBase))
            {
                await host.ConnectAsync(CancellationToken.None);

                var result = await host.Extension.UpgradeFirmwareAsync(new MemoryStream(new byte[] { 1 }), "SMC_10.1.0.0.bin", true);

                Assert.Equal(UpgradeErrorDetails.ControllerSmcUnsupportedImage, result.ErrorMessage);
                // The unit folder never existing shows the package was refused before any upload.
                Assert.False(System.IO.Directory.Exists(old.Unit.UnitFolder(old.Port)));
            }
        }

        [Fact]
        public async Task A_package_name_is_accepted_while_the_units_firmware_version_is_not_known_yet()
        {
            // No ConnectAsync here, so the unit's firmware version is still unknown and the name
            // is accepted without a version comparison.
            using (var host = Host(m_unit.RequestBase))
                Assert.True((await host.Extension.TestValidFirmwareUpgrade("SMC_10.3.0.0.bin")).Success);
        }
    }
}
