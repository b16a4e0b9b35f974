/*
 * Runs PeerFinder over three configured peers whose service clients are faked per host. One client
 * reports being this machine, one lacks internet, and one is usable. After SetActiveProxyAsync,
 * only the usable peer is marked active and returned as the proxy.
 */
using System.Collections.Generic;
using System.Linq;
using TelroTo.Business.Model;
using TelroTo.Business.Model.ServiceOptions;
using TelroTo.OnlineServiceProxy;
using Xunit;

namespace TelroTo.Business.Tests
{
    /// <summary>Peer discovery: which configured peer update service may act as the download proxy.</summary>
    public class PeerFinderTests
    {
        [Fact]
        public void Only_a_peer_that_is_not_this_machine_and_has_internet_becomes_the_proxy()
        {
            var peers = new List<PeerConfiguration>
            {
                new PeerConfiguration { Identifier = "self-host" },
                new PeerConfiguration { Identifier = "offline-host" },
                new PeerConfiguration { Identifier = "good-host" }
            };
            var parameters = new Fake<IUpdaterServiceParameters>().Set("PeerConfigurations", peers);
            var factory = new Fake<IGusServiceFactory>().On("GetGusService", args =>
            {
                // System.Uri lower-cases the host, so the comparisons with lower-case names hold
                // even though identifiers come back upper-cased.
                var host = ((GusServiceOptions)args[0]).BaseAddress.Host;
                return new Fake<IGusService>()
                    .On("IsLocal", _ => host == "self-host")
                    .On("LegacyHasInternetConnection", _ => host != "offline-host")
                    .Object;
            });
            var finder = new PeerFinder(factory.Object, parameters.Object);

            // Wait blocks the test until the asynchronous search completes.
            finder.SetActiveProxyAsync().Wait();

            // The active peer's identifier is stored upper-cased.
            Assert.Equal(new[] { "GOOD-HOST" }, peers.Where(p => p.Active).Select(p => p.Identifier));
            Assert.Equal("good-host", finder.GetActiveProxy().TryGetUri().Host);
            Assert.True(finder.IsProxyWithInternetConnection());
        }
    }
}
