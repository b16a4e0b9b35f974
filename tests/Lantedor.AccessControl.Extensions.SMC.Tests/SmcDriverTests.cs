using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;
using Lantedor.Sentinel.DeviceExtension.SMC;
using Lantedor.Sentinel.DeviceExtension.SMC.Communication;
using Lantedor.Sentinel.DeviceExtension.SMC.Protocol;
using Lantedor.Sentinel.DeviceExtension.SMC.Services;
using Lantedor.Sentinel.DeviceExtension.SMC.Workflows;
using SMC.Protocol.HostEvents;
using Xunit;

namespace Lantedor.AccessControl.Extensions.SMC.Tests
{
    public class SmcDriverTests : IDisposable
    {
        private readonly UnitFixture m_unit = new UnitFixture();

        public void Dispose() => m_unit.Dispose();

        [Fact]
        public async Task Discovery_datagram_is_answered_with_the_units_address_serial_and_version()
        {
            System.Net.Sockets.UdpReceiveResult answer;
            // Bound to an ephemeral loopback port so the unit's answer comes back to this socket.
            using (var udp = new System.Net.Sockets.UdpClient(new IPEndPoint(IPAddress.Loopback, 0)))
            {
                await udp.SendAsync(DiscoveryPacket.Instance, DiscoveryPacket.Instance.Length, new IPEndPoint(IPAddress.Loopback, m_unit.DiscoveryPort));
                answer = await udp.ReceiveAsync();
            }

            // The answer is parsed with the sender's endpoint. The endpoint found is the unit's
            // TCP request port, not the discovery port the datagram went to.
            var found = DiscoveryPacket.TryGetResponse(answer.Buffer, answer.RemoteEndPoint);

            Assert.Equal(new IPEndPoint(IPAddress.Loopback, m_unit.Port), found.EndPoint);
            Assert.Equal(m_unit.Smc.Serial, found.Serial);
            // The fixture's default firmware version.
            Assert.Equal("10.2.0.0", found.FirmwareVersion);
        }

        [Fact]
        public async Task Login_takes_the_cookie_and_the_unit_answers_its_serial()
        {
            var communicator = await m_unit.LoggedOnAsync();

            var serial = await communicator.SendRequestAndGetResponseAsync(GetSerialNumber.Create(), CancellationToken.None);

            Assert.Equal("SMC-" + m_unit.Port, serial);
        }

        [Fact]
        public async Task Login_with_a_wrong_password_is_refused()
        {
            // Connect builds the communicator with the wrong password; only LoginAsync contacts
            // the unit and is refused.
            await Assert.ThrowsAsync<WrongUsernameOrPasswordException>(() => m_unit.Connect("wrong").LoginAsync());
        }

        [Fact]
        public async Task Clock_syncer_sets_the_units_clock()
        {
            var communicator = await m_unit.LoggedOnAsync();
            // Taken before the syncer starts; the unit clock must not be earlier, allowing 1 s of
            // slack.
            var before = DateTime.UtcNow;

            // Syncs every 50 ms. The test polls up to 100 × 50 ms for the unit to record a time,
            // then disposes the syncer.
            using (new ClockSyncer(communicator, TimeSpan.FromMilliseconds(50)))
            {
                for (var i = 0; i < 100 && m_unit.Smc.ClockUtc == null; i++)
                    await Task.Delay(50);
            }

            // ClockUtc is nullable, so a clock that was never set compares false and fails the
            // test.
            Assert.True(m_unit.Smc.ClockUtc >= before.AddSeconds(-1));
        }

        [Fact]
        public async Task Live_events_come_by_long_polling_the_session()
        {
            var communicator = await m_unit.LoggedOnAsync();
            var session = await communicator.SendRequestAndGetResponseAsync(PollStartSession.Create(false, false), CancellationToken.None);
            // Raised after the session is opened, so the event is queued for it and the next poll
            // returns it at once.
            m_unit.Smc.RaiseLiveEvent(new XElement("Shutdown", new XElement("Reason", "maintenance")));

            // The poll goes to the URI the session start returned.
            var events = await communicator.SendRequestAndGetResponseAsync(Poll.Create(session.LongPollUri, 1, m_unit.Logger, 0), CancellationToken.None);

            var shutdown = Assert.IsType<AccessControlEvent.Shutdown>(Assert.Single(events).Event);
            Assert.Equal("maintenance", shutdown.Item.Reason);
        }

        [Fact]
        public async Task Offline_logs_are_handed_to_the_processor_then_deleted_on_the_unit()
        {
            var communicator = await m_unit.LoggedOnAsync();
            // One chunk of two offline events.
            m_unit.Smc.AddOfflineLogChunk(new XElement("HWModelReloadRequested"), new XElement("OfflineLogsAvailable"));
            var processor = new Processor();

            await new OfflineLogs.DownloadOfflineLogsWorkflow(communicator, m_unit.Logger, processor).RunAsync(CancellationToken.None);

            // Events reach the processor in chunk order.
            Assert.Equal(new[] { AccessControlEvent.Tags.HWModelReloadRequested, AccessControlEvent.Tags.OfflineLogsAvailable }, processor.Offline.Select(e => e.Tag));
            // The chunk is removed on the unit after the processor has taken it.
            Assert.Equal(0, m_unit.Smc.OfflineLogChunkCount);
        }

        [Fact]
        public async Task Io_zone_is_armed_then_disarmed()
        {
            var communicator = await m_unit.LoggedOnAsync();
            var zone = Guid.NewGuid();

            // SendRequestAndWaitAsync returns once the unit has answered, so the zone state can be
            // checked right after.
            await communicator.SendRequestAndWaitAsync(IOZoneArming.CreateArm(zone), CancellationToken.None);
            Assert.Equal("Armed", m_unit.Smc.ZoneState(zone));
            await communicator.SendRequestAndWaitAsync(IOZoneArming.CreateDisarm(zone), CancellationToken.None);
            Assert.Equal("Disarmed", m_unit.Smc.ZoneState(zone));
        }

        [Fact]
        public async Task Emergency_door_is_reset()
        {
            var communicator = await m_unit.LoggedOnAsync();
            var door = Guid.NewGuid();

            await communicator.SendRequestAndWaitAsync(EmergencyDoor.Reset(door), CancellationToken.None);

            Assert.Contains(door.ToString("D") + "/Reset", m_unit.Smc.DoorCommands);
        }

        /// <summary>
        /// Live events and batch notifications are ignored; only offline events are kept, in
        /// arrival order.
        /// </summary>
        private sealed class Processor : ISMCEventProcessor
        {
            public readonly List<AccessControlEvent> Offline = new List<AccessControlEvent>();
            public Task ProcessLiveEventsAsync(IEnumerable<Live> events) => Task.FromResult(0);
            public Task ProcessOfflineEventsAsync(IEnumerable<AccessControlEvent> events) { Offline.AddRange(events); return Task.FromResult(0); }
            public void MessageBatchAcknowledged(Guid idBatch) { }
            public void MessageBatchFailed(Guid idBatch, string reason) { }
        }
    }
}
