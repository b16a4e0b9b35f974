/*
 * Checks that the discovery configs' Serialize and Deserialize round-trip an IPv4 range and its
 * HTTPS flag.
 */
using System.Net;
using Lantedor.Archiver.Common.UnitDiscoveryConfig;
using Xunit;

namespace Lantedor.Archiver.Common.Tests
{
    public class DiscoveryConfigTests
    {
        [Fact]
        public void A_discovery_range_serialized_reads_back()
        {
            var config = new ArecontDiscoveryConfig { StartIP = IPAddress.Parse("192.168.10.20"), StopIP = IPAddress.Parse("192.168.10.200"), UseHttps = true };

            var read = ArecontDiscoveryConfig.Deserialize(config.Serialize());

            Assert.Equal(IPAddress.Parse("192.168.10.20"), read.StartIP);
            Assert.Equal(IPAddress.Parse("192.168.10.200"), read.StopIP);
            Assert.True(read.UseHttps);
        }

        [Fact]
        public void A_range_bound_that_is_not_ipv4_is_stored_as_zero()
        {
            // The test expects a bound that is not IPv4 to come back as IPAddress.Any, all zeros,
            // after the round trip.
            var config = new VivotekDiscoveryConfig { StartIP = IPAddress.IPv6Loopback };

            Assert.Equal(IPAddress.Any, VivotekDiscoveryConfig.Deserialize(config.Serialize()).StartIP);
        }
    }
}
