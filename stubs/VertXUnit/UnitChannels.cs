// Starts the unit's channels on its configured address: discovery (UDP), the host-command channel (TCP: plain or
// encrypted as the unit's configuration says), the same channel over TLS with a self-signed certificate made at
// start, telnet and FTP. A port of 0 leaves that channel off.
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
        public int Discovery = 4070, Command = 4050, Tls = 4433, Telnet = 23, Ftp = 21;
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
                var udp = new UdpClient(new IPEndPoint(address, ports.Discovery));
                m_open.Add(udp);
                Task.Run(() => AnswerDiscovery(udp));
            }
            if (ports.Command != 0)
                Listen(new TcpListener(address, ports.Command), null);
            if (ports.Tls != 0)
            {
                Certificate = TalrorixUnit.TlsFront.SelfSigned(unit.Configuration.Name);
                Listen(new TcpListener(address, ports.Tls), Certificate);
            }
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

        private void Listen(TcpListener listener, X509Certificate2 certificate)
        {
            listener.Start();
            m_open.Add(new Stopper(listener.Stop));
            Task.Run(async () =>
            {
                while (true)
                {
                    TcpClient client;
                    try { client = await listener.AcceptTcpClientAsync().ConfigureAwait(false); }
                    catch (Exception) { return; }
                    _ = Task.Run(() => Serve(client, certificate));
                }
            });
        }

        private void Serve(TcpClient client, X509Certificate2 certificate)
        {
            using (client)
            {
                client.NoDelay = true;
                if (certificate == null)
                {
                    new CommandSession(m_unit, client.GetStream(), m_unit.Configuration.Encrypted).Run();
                    return;
                }
                var tls = new SslStream(client.GetStream(), false);
                try
                {
                    tls.AuthenticateAsServer(certificate, false, System.Security.Authentication.SslProtocols.Tls12, false);
                }
                catch (Exception e)
                {
                    m_unit.Trace("TLS handshake refused: " + e.Message);
                    return;
                }
                new CommandSession(m_unit, tls, false).Run();
            }
        }

        public void Dispose()
        {
            foreach (var open in m_open)
                open.Dispose();
        }

        private sealed class Stopper : IDisposable
        {
            private readonly Action m_stop;
            public Stopper(Action stop) => m_stop = stop;
            public void Dispose() => m_stop();
        }
    }
}
