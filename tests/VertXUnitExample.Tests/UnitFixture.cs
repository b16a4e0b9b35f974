using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using Lantedor.Sentinel.Common.Interfaces.DeviceExtension;
using VertXUnitExample.Host;
using VertXUnit;
using Xunit;


namespace VertXUnitExample.Tests
{
    /// <summary>A VertX unit stand-in on this machine (its folder fresh), and the example host's configuration of it.</summary>
    public sealed class UnitFixture : IDisposable
    {
        /// <param name="settings">"Key=Value" lines of the unit's configuration beside the common ones.</param>
        public UnitFixture(params string[] settings)
        {
            Folder = Path.Combine(Path.GetTempPath(), "vertx-tests-" + Guid.NewGuid().ToString("N"));
            Unit = new Unit(new VertXUnit.UnitConfiguration(new[] { "Address=127.0.0.1", "Mac=00:06:8E:01:02:03", "Name=VertX-Lobby", "SharedSeed=s33d",
                "Username=root", "Password=pass", "Folder=" + Folder }.Concat(settings)));
            Channels = new UnitChannels(Unit, new UnitPorts());
            Host = new VertXUnitExample.Host.UnitConfiguration
            {
                Address = IPAddress.Loopback, Username = "root", Password = "pass", WebAdminPassword = "pass", SharedSeed = "s33d",
            };
        }

        public string Folder { get; }
        public Unit Unit { get; }
        public UnitChannels Channels { get; }
        public VertXUnitExample.Host.UnitConfiguration Host { get; }

        /// <summary>A host whose directory holds the unit's door granting the card, connected to the unit, the unit enrolled, its
        /// events started and its offline synchronisation (All) run.</summary>
        public async Task<ExtensionHost> SynchronizedHostGrantingAsync(string card)
        {
            Host.Card = card;
            var host = new ExtensionHost(Host);
            Assert.IsType<ExtensionConnectionResult.Connected>(await host.ConnectAsync(CancellationToken.None));
            var unit = host.EnrolUnit();
            await host.StartEventsAsync();
            await host.SynchronizeAsync(unit, Lantedor.Synergis.Common.Enumerations.OfflineSynchronizationOperationType.All, CancellationToken.None);
            return host;
        }

        /// <summary>Presents the card the host's directory grants, then an unknown one, at the unit, and returns the first two events of
        /// the given kind that reach the host's event port.</summary>
        public async Task<T[]> PresentGrantedThenUnknownCardAsync<T>(ExtensionHost host)
        {
            Unit.PresentCard("0002C5B7");
            Unit.PresentCard("0001E240");
            T[] events = null;
            for (int i = 0; i < 50 && events?.Length != 2; i++, await Task.Delay(100))
                events = host.Events.Events.OfType<T>().ToArray();
            return events;
        }

        /// <summary>The text of one of the unit's files.</summary>
        public string File(string unitPath) => System.IO.File.ReadAllText(Unit.LocalPath(unitPath));

        public void Dispose()
        {
            Channels.Dispose();
            Directory.Delete(Folder, true);
        }
    }
}
