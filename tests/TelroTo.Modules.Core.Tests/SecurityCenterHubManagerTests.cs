/*
 * Connects SecurityCenterHubManager to the local platform server, adds a video unit through the
 * server's HTTP API, and waits for the hub to raise EventReceived for it. The handler stores the
 * arguments and sets the event, so the test thread waits at most ten seconds and does not sleep.
 */
using System;
using System.Net.Http;
using System.Text;
using System.Threading;
using TelroTo.Modules.Core.Proxies.SecurityCenterProxy.Events;
using TelroTo.Modules.Core.Services;
using Xunit;

namespace TelroTo.Modules.Core.Tests
{
    public class SecurityCenterHubManagerTests
    {
        [Fact]
        public void A_unit_added_to_the_directory_after_connecting_is_received()
        {
            using (var servers = new Servers())
            using (var hub = new SecurityCenterHubManager(Servers.LogHelperFactory, servers.ProxyFactory, TimeSpan.FromMilliseconds(100)))
            using (var received = new ManualResetEventSlim())
            using (var client = new HttpClient())
            {
                EventReceivedEventArgs args = null;
                hub.EventReceived += (sender, e) => { args = e; received.Set(); };
                // Connected before the unit is posted, so only an event raised after connecting
                // can end the wait.
                hub.Connect();

                var unitId = Guid.NewGuid();
                // The same value as the default directory's ServerAdminToken.
                client.DefaultRequestHeaders.Add("Authorization", "Bearer admin-token");
                client.PostAsync(servers.Platform.Prefix + "api/units/video",
                    new StringContent("{\"Id\":\"" + unitId + "\",\"Model\":\"Q1615\"}", Encoding.UTF8, "application/json")).Result.EnsureSuccessStatusCode();

                Assert.True(received.Wait(TimeSpan.FromSeconds(10)));
                Assert.Equal(EventType.UnitAdded, args.EventType);
                Assert.Equal(unitId, args.EntityId);
            }
        }
    }
}
