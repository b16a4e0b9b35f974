/*
 * Runs the VertX client against a unit side played by the test over a real TLS connection on
 * loopback. UnitSide listens on a free port, accepts exactly one client and completes the server
 * handshake with the enrolled certificate. The test then trades ASCII frames "CCCC;LLLL;body" with
 * the client in a fixed order, and each step blocks until the client sends its next frame. The
 * client is built with the public key of the certificate it must accept. It connects only when the
 * unit presents that key, and it faults when the unit presents another.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Authentication;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading.Tasks;
using Lantedor.AccessControl.Extensions.HID.VertX.FS;
using Lantedor.AccessControl.Extensions.HID.VertX.Interfaces.FS;
using Org.BouncyCastle.Security;
using Xunit;

namespace Lantedor.AccessControl.Extensions.HID.VertX.Secure.Tests
{
    public class SecureChannelTests
    {
        /// <summary>
        /// The one certificate every UnitSide presents; the first test pins the client to its
        /// public key.
        /// </summary>
        private static readonly X509Certificate UnitCertificate = CertificateHelper.GetElbetoExtensionCertificate();

        /// <summary>One TLS connection of a unit on a free port of this machine; the test plays the unit's side through it.</summary>
        private sealed class UnitSide
        {
            /// <summary>
            /// Port 0 lets the system pick a free port; Port reads it back after Start.
            /// </summary>
            private readonly TcpListener m_listener = new TcpListener(IPAddress.Loopback, 0);
            private SslStream m_tls;

            public UnitSide()
            {
                m_listener.Start();
                // Accepts a single client, authenticates as TLS 1.2 server without asking for a
                // client certificate, then stops listening so no second connection can reach this
                // unit. Tests await Accepted before reading, because m_tls is only set here.
                Accepted = Task.Run(async () =>
                {
                    m_tls = new SslStream((await m_listener.AcceptTcpClientAsync()).GetStream(), false, (s, c, ch, e) => true);
                    await m_tls.AuthenticateAsServerAsync(UnitCertificate, false, SslProtocols.Tls12, false);
                    // A frame the client never sends makes Read throw after 10 s instead of
                    // hanging the test.
                    m_tls.ReadTimeout = 10000;
                    m_listener.Stop();
                });
            }

            public Task Accepted { get; }

            public int Port => ((IPEndPoint)m_listener.LocalEndpoint).Port;

            public string Read(int length)
            {
                var buffer = new byte[length];
                // SslStream.Read may return fewer bytes than asked, so it loops until exactly
                // length bytes are in.
                for (int read = 0; read < length;)
                    read += m_tls.Read(buffer, read, length - read);
                return Encoding.ASCII.GetString(buffer);
            }

            /// <summary>A frame "CCCC;LLLL;body" of the unit, its length counted in.</summary>
            public void Send(string code, string body)
            {
                // The 10 counts the "CCCC;LLLL;" header, so the length covers the whole frame:
                // body "0;" gives "1019;0012;0;", 12 characters.
                var frame = Encoding.ASCII.GetBytes($"{code};{body.Length + 10:d4};{body}");
                m_tls.Write(frame, 0, frame.Length);
            }
        }

        /// <summary>
        /// Builds a client for loopback whose last parameter is the unit public key it will accept.
        /// </summary>
        private static ICommunicationClient Client(int port, string unitPublicKey)
            => CommunicationClients.CreateCommunicationClient(new ConnectionParams(new Extension.VertXSSLCrypto(), IPAddress.Loopback, port, null, unitPublicKey));

        [Fact]
        public async Task Over_tls_the_unit_greets_answers_commands_and_pushes_alarm_bundles_that_are_acknowledged()
        {
            var unit = new UnitSide();
            var client = Client(unit.Port, UnitCertificate.GetPublicKeyString());
            var alarms = new BlockingCollection<string>();
            client.OnAlarm += (sender, alarm) => alarms.Add(alarm.Data);

            // Not awaited yet: the connection completes only after the unit side has answered the
            // greeting below.
            var connecting = client.ConnectVertXAsync(default);
            await unit.Accepted;
            // The client's opening frame has an empty body, so its length is just the 10-character
            // header. The unit answers 1042 with its MAC, and the client replies with 0070 before
            // ConnectVertXAsync completes.
            Assert.Equal("0045;0010;", unit.Read(10));
            unit.Send("1042", "00:06:8E:01:02:03;");
            Assert.Equal("0070;0010;", unit.Read(10));
            await connecting;
            // The MAC from the 1042 body comes back without colons.
            Assert.Equal("00068E010203", client.MacAddress.ToString());

            // SendVertXCommand blocks until the reply with prefix "1019;" arrives, so it runs on
            // another thread while the test plays the unit.
            var answer = Task.Run(() => client.SendVertXCommand("0019;0010;", "1019;"));
            Assert.Equal("0019;0010;", unit.Read(10));
            // An alarm bundle arrives before the command's answer. Its body splits at '^' into two
            // alarms, and the client must acknowledge it with 0067 and still return the later 1019
            // frame as the command's answer.
            unit.Send("1065", "1;2;^3;4;^");
            Assert.Equal("0067;0010;", unit.Read(10));
            unit.Send("1019", "0;");
            Assert.Equal("1019;0012;0;", await answer);
            // OnAlarm may fire on another thread, so each alarm is awaited for up to 5 s.
            Assert.True(alarms.TryTake(out var first, 5000));
            Assert.True(alarms.TryTake(out var second, 5000));
            Assert.Equal(new[] { "1;2;", "3;4;" }, new[] { first, second });

            var upload = Task.Run(() => client.UploadFileStream("/mnt/data/config/IdentDB", new MemoryStream(Encoding.ASCII.GetBytes("card"))));
            // The first upload frame carries the path, offset 0 and the Base64 content. After the
            // unit's 1030 reply, a second frame follows at offset 4, the four bytes already sent,
            // with an empty chunk.
            Assert.Equal("0030;0046;/mnt/data/config/IdentDB;0;Y2FyZA==;", unit.Read(46));
            unit.Send("1030", "0;");
            Assert.Equal("0030;0038;/mnt/data/config/IdentDB;4;;", unit.Read(38));
            unit.Send("1030", "0;");
            Assert.True(await upload);
            client.Dispose();
        }

        [Fact]
        public async Task A_unit_whose_certificate_is_not_the_one_enrolled_is_refused()
        {
            // A certificate from a fresh 2048-bit key, so its public key differs from the one the
            // unit actually presents.
            var other = CertificateHelper.CreateSelfSignedCertificate(CertificateHelper.GenerateKeyPair(2048), "127.0.0.1", 1);
            var unit = new UnitSide();
            var client = Client(unit.Port, DotNetUtilities.ToX509Certificate(other).GetPublicKeyString());

            var connecting = client.ConnectVertXAsync(default);
            // WhenAny returns the connecting task only if it ends within 10 s, so a client that
            // hangs fails here rather than stalling the run.
            Assert.Same(connecting, await Task.WhenAny(connecting, Task.Delay(10000)));
            Assert.True(connecting.IsFaulted);
            client.Dispose();
        }
    }
}
