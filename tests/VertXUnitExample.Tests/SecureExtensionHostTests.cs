using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Lantedor.Sentinel.Common.Interfaces.DeviceExtension;
using VertXUnitExample.Host;
using Xunit;

namespace VertXUnitExample.Tests
{
    /// <summary>The secure driver (024) as the example host creates and connects it, against a unit whose firmware serves OPIN over TLS.</summary>
    public class SecureExtensionHostTests : IDisposable
    {
        private readonly UnitFixture m_unit = new UnitFixture("Firmware=3.7.0.100", "Interfaces=0 -1 00000000 ?:");

        public void Dispose() => m_unit.Dispose();

        [Fact]
        public async Task The_secure_driver_sets_up_opin_over_tls_through_the_web_setup_and_connects_over_tls_with_its_certificate()
        {
            var log = new ConcurrentQueue<string>();
            m_unit.Unit.Log += line => log.Enqueue(line);
            m_unit.Host.Secure = true;
            using (var host = new ExtensionHost(m_unit.Host))
            {
                Assert.Equal("Lantedor.AccessControl.Extensions.HID.VertX.Secure.Extension", host.Extension.GetType().FullName);

                Assert.IsType<ExtensionConnectionResult.Connected>(await host.ConnectAsync(CancellationToken.None));

                // The web setup got the shared seed, the server certificate the driver made (CN = the unit's address) and the
                // host's certificate; the TLS channel then presented the uploaded certificate.
                Assert.Equal("s33d", m_unit.Unit.Configuration["SharedSeed"]);
                Assert.Contains("BEGIN CERTIFICATE", m_unit.File("/mnt/flash/opin/client.crt"));
                Assert.Contains("TLS session, certificate CN=127.0.0.1", log);
                Assert.Contains(log, line => line.StartsWith("<< 0019;"));
                await Task.Delay(500);
            }
        }
    }

    /// <summary>Cards read at a V1000's reader while the secure driver (024) is connected: the driver makes its readers from the
    /// unit's reader interface board and hands a fresh card event to the reader as an access request.</summary>
    public class SecureCardEventTests : IDisposable
    {
        private readonly UnitFixture m_unit = new UnitFixture("Firmware=3.7.0.100", "BoardType=V1000");

        public void Dispose() => m_unit.Dispose();

        [Fact]
        public async Task A_card_arrives_as_an_access_request_at_the_reader_with_the_units_decision()
        {
            m_unit.Host.Secure = true;
            using (var host = await m_unit.SynchronizedHostGrantingAsync("26:0002C5B7"))
            {
                var reader = host.Extension.CurrentDescriptor.Readers.First().UniqueID;
                var requests = await m_unit.PresentGrantedThenUnknownCardAsync<ExtensionEvent.MixedModeEventRaised>(host);
                Assert.Equal(new[] { reader, reader }, requests.Select(r => r.DeviceUniqueId));
                Assert.Equal(new[] { MixedModeAccessRequestEventArgs.AccessDisposition.Granted, MixedModeAccessRequestEventArgs.AccessDisposition.Denied },
                    requests.Select(r => r.Event.Disposition).ToArray());
                Assert.Equal("Wiegand/26:0002C5B7", requests[0].Event.Credentials.First().DebugString);
            }
        }
    }
}
