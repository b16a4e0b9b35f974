using System;
using System.Collections.Concurrent;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Lantedor.Sentinel.Common.Interfaces.DeviceExtension;
using VertXUnitExample.Host;
using Xunit;

namespace VertXUnitExample.Tests
{
    /// <summary>A firmware install through the legacy driver, as the example host starts it, on a unit with its reader interface board
    /// (a MAC of its own: the driver's files of a unit, kept by MAC, outlive its restart).</summary>
    public class FirmwareInstallTests : IDisposable
    {
        private readonly UnitFixture m_unit = new UnitFixture("Mac=00:06:8E:01:02:04");

        public void Dispose() => m_unit.Dispose();

        [Fact]
        public async Task The_package_is_installed_and_the_unit_runs_its_version_after_its_restart()
        {
            var log = new ConcurrentQueue<string>();
            m_unit.Unit.Log += line => log.Enqueue(line);
            var package = Path.Combine(m_unit.Folder, "package.rpm");
            File.WriteAllText(package, "Version=3.6.0.1\n");
            using (var host = new ExtensionHost(m_unit.Host))
            {
                host.Discover(TimeSpan.FromSeconds(2));
                Assert.IsType<ExtensionConnectionResult.Connected>(await host.ConnectAsync(CancellationToken.None));

                Assert.True(host.InstallFirmware(package).Success);
                // The package of the unit's board (a V2000, as discovered) was installed from the uploaded file.
                Assert.Contains("telnet: /tmp/rpm/rpm_post_install V2-V2000-FileSystems.pkg", log);
                Assert.Equal("Version=3.6.0.1\n", m_unit.File("/mnt/flash/firmware/update.rpm"));

                Assert.IsType<ExtensionConnectionResult.Connected>(await host.ConnectAsync(CancellationToken.None));
                Assert.Equal("3.6.0.1", host.Extension.DeviceExtensionDescriptor.FirmwareVersion);
                await Task.Delay(500);
            }
        }
    }
}
