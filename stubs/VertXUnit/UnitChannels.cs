// Starts the unit's channels on its configured address: discovery (UDP), the host-command channel (TCP: plain or
// encrypted as the unit's configuration says), the same channel over TLS with a self-signed certificate made at
// start (or the one uploaded through the web setup), telnet, FTP and the HTTPS web setup. A port of 0 leaves that channel off.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading.Tasks;

namespace VertXUnit
{
    public sealed class UnitPorts
    {
        public int Discovery = 4070, Command = 4050, Tls = 4433, Telnet = 23, Ftp = 21, Web = 443;
    }

    public sealed class UnitChannels : IDisposable
    {
        private readonly Unit m_unit;
        private readonly List<IDisposable> m_open = new List<IDisposable>();

        public UnitChannels(Unit unit, UnitPorts ports)
        {
            m_unit = unit;
            var address = unit.Configuration.Address;
            if (ports.Discovery != 0)
            {
                // The discovery datagram is a broadcast: it is heard on every interface, as a unit does.
                var udp = new UdpClient(new IPEndPoint(IPAddress.Any, ports.Discovery));
                m_open.Add(udp);
                Task.Run(() => AnswerDiscovery(udp));
            }
            if (ports.Command != 0)
                m_open.Add(new CommandService(unit, ports.Command, null));
            if (ports.Tls != 0 || ports.Web != 0)
                Certificate = TalrorixUnit.TlsFront.SelfSigned(unit.Configuration.Name);
            if (ports.Tls != 0)
                m_open.Add(new CommandService(unit, ports.Tls, Certificate));
            if (ports.Web != 0)
                m_open.Add(new WebSetup(unit, ports.Web, Certificate));
            if (ports.Telnet != 0)
                m_open.Add(new TelnetServer(unit, ports.Telnet));
            if (ports.Ftp != 0)
                m_open.Add(new FtpServer(unit, ports.Ftp));
        }

        /// <summary>The certificate the TLS channel presents.</summary>
        public X509Certificate2 Certificate { get; }

        private async Task AnswerDiscovery(UdpClient udp)
        {
            var configuration = m_unit.Configuration;
            while (true)
            {
                UdpReceiveResult request;
                try { request = await udp.ReceiveAsync().ConfigureAwait(false); }
                catch (Exception) { return; }
                if (Encoding.ASCII.GetString(request.Buffer) != "discover;013;")
                    continue;
                var reply = Encoding.ASCII.GetBytes(string.Join(";", "discovered", "013", configuration.MacAddress, configuration.Name,
                    configuration.Address, configuration.Ident, configuration.BoardType, m_unit.Firmware) + ";");
                m_unit.Trace("Discovery from " + request.RemoteEndPoint);
                await udp.SendAsync(reply, reply.Length, request.RemoteEndPoint).ConfigureAwait(false);
            }
        }

        /// <summary>The host-command channel: plain or encrypted as the unit is configured, or TLS with a certificate.</summary>
        private sealed class CommandService : TcpService
        {
            private readonly X509Certificate2 m_certificate;

            public CommandService(Unit unit, int port, X509Certificate2 certificate) : base(unit, port) => m_certificate = certificate;

            protected override void Serve(TcpClient client)
            {
                client.NoDelay = true;
                if (m_certificate == null)
                {
                    new CommandSession(Unit, client.GetStream(), Unit.Configuration.Encrypted).Run();
                    return;
                }
                var tls = new SslStream(client.GetStream(), false);
                try
                {
                    tls.AuthenticateAsServer(WebSetup.OpinCertificate(Unit, m_certificate), false, System.Security.Authentication.SslProtocols.Tls12, false);
                }
                catch (Exception e)
                {
                    Unit.Trace("TLS handshake refused: " + e.Message);
                    return;
                }
                Unit.Trace("TLS session, certificate " + tls.LocalCertificate?.Subject);
                new CommandSession(Unit, tls, false).Run();
            }
        }

        public void Dispose()
        {
            foreach (var open in m_open)
                open.Dispose();
        }
    }
}
