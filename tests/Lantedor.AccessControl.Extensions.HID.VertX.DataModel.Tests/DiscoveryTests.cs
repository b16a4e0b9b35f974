/*
 * Checks VertXDiscovery over loopback UDP. One UdpClient bound to the discovery port receives the
 * broadcast and replies the way units do. Another client, on a different port, sends a reply that
 * must be ignored. Found units arrive through OnUnitFound as one descriptor per valid record, and
 * a semaphore lets the test wait for exactly three of them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Lantedor.AccessControl.Extensions.HID.VertX.Common.Enumerations;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Extension.DeviceExtension.Descriptors;
using Xunit;

namespace Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Tests
{
    public class DiscoveryTests
    {
        /// <summary>
        /// The units answer the discovery broadcast on this machine (the test runs in its own loopback-only network).
        /// </summary>
        [Fact]
        public void DiscoveryRepliesGiveOneUnitPerRecordWithItsBoardAndDropOnesWithoutAnAddress()
        {
            // Fixed so that the units' socket listens where discovery sends, and each descriptor
            // must report this port back.
            const int port = 4070;
            var found = new List<Descriptor>();
            using (var units = new UdpClient(new IPEndPoint(IPAddress.Any, port)))
            using (var stranger = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0)))
            using (var discovery = new VertXDiscovery { DiscoveryPort = port })
            using (var seen = new SemaphoreSlim(0))
            {
                // The handler runs off the test thread, which is blocked in seen.Wait. So the list
                // is locked, and each unit releases the semaphore once.
                discovery.OnUnitFound += unit => { lock (found) found.Add((Descriptor)unit); seen.Release(); };
                Assert.True(discovery.Init(IPAddress.Loopback, Guid.Empty));
                Assert.True(discovery.TriggerDiscovery());

                IPEndPoint host = null;
                // Receive fills host with the discovery socket's address, and the replies are sent
                // there.
                Assert.Equal("discover;013;", Encoding.ASCII.GetString(units.Receive(ref host)));
                // A reply from another port than the units' is not one.
                Send(stranger, host, "discovered;013;00:06:8E:00:00:09;Stranger;127.0.0.9;9;E400;3.5.1;");
                // One datagram carries three records. Lobby and Garage are kept; Broken is dropped
                // because its address field holds no address.
                Send(units, host, "discovered;013;00:06:8E:00:00:01;Lobby;127.0.0.1;1;V1000;3.5.1;"
                    + "discovered;013;00:06:8E:00:00:02;Garage;127.0.0.2;2;EH400-K;3.5.1;"
                    + "discovered;013;00:06:8E:00:00:03;Broken;no address;3;E400;3.5.1;");
                // Commas also work as separators, so Dock becomes the third unit.
                Send(units, host, "discovered,013,00:06:8E:00:00:04,Dock,127.0.0.4,4,E400,3.5.1,");

                for (int i = 0; i < 3; i++)
                    Assert.True(seen.Wait(TimeSpan.FromSeconds(10)));
                // No fourth unit arrives within 300 ms, which shows the stranger and Broken were
                // dropped and not merely late.
                Assert.False(seen.Wait(TimeSpan.FromMilliseconds(300)));
            }

            // Each datagram is parsed as it comes, so two datagrams may be told in either order.
            found.Sort((a, b) => string.CompareOrdinal(a.PhysicalAddress, b.PhysicalAddress));
            Assert.Equal(new[] { "00:06:8E:00:00:01", "00:06:8E:00:00:02", "00:06:8E:00:00:04" }, found.Select(d => d.PhysicalAddress));
            // The board text maps to the enum: V1000 to V1000, EH400-K to EdgeEvo, and E400 to
            // Edge.
            Assert.Equal(new[] { BoardType.V1000, BoardType.EdgeEvo, BoardType.Edge }, found.Select(d => d.BoardType).ToArray());
            Assert.Equal(new[] { "Lobby", "Garage", "Dock" }, found.Select(d => d.Nickname));
            Assert.Equal(new[] { "127.0.0.1", "127.0.0.2", "127.0.0.4" }, found.Select(d => d.DiscoveredIPAddress));
            Assert.All(found, d => Assert.Equal(port, d.DiscoveryPort));
        }

        private static void Send(UdpClient from, IPEndPoint to, string reply)
        {
            var bytes = Encoding.ASCII.GetBytes(reply);
            from.Send(bytes, bytes.Length, to);
        }
    }
}
