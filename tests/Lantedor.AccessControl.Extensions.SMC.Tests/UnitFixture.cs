using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using Lantedor.Diagnostics.Logging;
using Lantedor.Sentinel.DeviceExtension.SMC;
using Lantedor.Sentinel.DeviceExtension.SMC.Communication;
using TalrorixUnit;

namespace Lantedor.AccessControl.Extensions.SMC.Tests
{
    /// <summary>A unit stand-in on a free port of this machine, and a communicator of the driver logged on to it.</summary>
    public sealed class UnitFixture : IDisposable
    {
        public UnitFixture(string firmwareVersion = "10.2.0.0", string username = "operator", string password = "s3cret")
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            Port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            var udpProbe = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0));
            DiscoveryPort = ((IPEndPoint)udpProbe.Client.LocalEndPoint).Port;
            udpProbe.Close();
            // The "N" format gives 32 hex digits without hyphens, so each fixture gets its own
            // folder.
            Folder = Path.Combine(Path.GetTempPath(), "smc-tests-" + Guid.NewGuid().ToString("N"));
            Unit = new UnitStandIn(Folder, new[] { Port }, username, password, firmwareVersion, DiscoveryPort);
            Logger = GlobalLogManager.GetClassLogger(typeof(UnitFixture));
            Supervisor = new ErrorSupervisor("tests", null, new Disconnections(), Logger);
        }

        public int Port { get; }
        public int DiscoveryPort { get; }
        public string Folder { get; }
        public UnitStandIn Unit { get; }
        public SmcProtocol Smc => Unit.Smc(Port);
        public ILogger Logger { get; }
        public ErrorSupervisor Supervisor { get; }
        public string RequestBase => "http://127.0.0.1:" + Port;

        /// <summary>The unit over HTTPS, once <see cref="ServeTls"/> started it.</summary>
        public TlsFront Tls { get; private set; }

        /// <summary>Serves the unit over HTTPS too (on a free port), with its own self-signed certificate; gives its request base.</summary>
        public string ServeTls()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            // The certificate is self-signed and named after the unit's serial. The front gets its
            // own port and the unit's request port.
            Tls = new TlsFront(port, Port, TlsFront.SelfSigned(Smc.Serial));
            return "https://127.0.0.1:" + port;
        }

        /// <summary>
        /// The user name is always "operator"; only the password varies, so login fails for a
        /// fixture created with another user name.
        /// </summary>
        public Communicator Connect(string password = "s3cret")
            => Communicator.Initialize(new CommunicationConfiguration(IPAddress.Any, RequestBase, "operator", password, true, false, null, TimeSpan.Zero), Supervisor);

        public async Task<Communicator> LoggedOnAsync()
        {
            // LoginAsync must run before requests; Connect alone does not log on.
            var communicator = Connect();
            await communicator.LoginAsync();
            return communicator;
        }

        public void Dispose()
        {
            Supervisor.Dispose();
            Tls?.Dispose();
            Unit.Dispose();
        }

        /// <summary>
        /// Ignores disconnections, so the supervisor can report them without side effects.
        /// </summary>
        private sealed class Disconnections : IDisconnector
        {
            public Task RaiseDisconnectedAsync(string details) => Task.FromResult(0);
        }
    }
}
