// The HTTPS side of the unit stand-in: a TLS endpoint on a port of 127.0.0.1 with the unit's own self-signed
// certificate (made when the unit starts, as a unit makes one on first boot); each connection is decrypted and handed on
// to the unit's HTTP port, so the unit answers as over HTTP.
using System;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Cryptography.X509Certificates;
using System.Threading.Tasks;

namespace TalrorixUnit
{
    public sealed class TlsFront : IDisposable
    {
        private readonly TcpListener m_listener;
        private readonly int m_httpPort;

        public TlsFront(int tlsPort, int httpPort, X509Certificate2 certificate)
        {
            Certificate = certificate;
            m_httpPort = httpPort;
            m_listener = new TcpListener(IPAddress.Loopback, tlsPort);
            m_listener.Start();
            Task.Run(Serve);
        }

        /// <summary>The certificate the unit presents.</summary>
        public X509Certificate2 Certificate { get; }

        /// <summary>A self-signed certificate with its private key, for CN=<paramref name="commonName"/>, valid a year
        /// (made with BouncyCastle: Mono has no CertificateRequest).</summary>
        public static X509Certificate2 SelfSigned(string commonName)
        {
            var random = new Org.BouncyCastle.Security.SecureRandom();
            var keys = new Org.BouncyCastle.Crypto.Generators.RsaKeyPairGenerator();
            keys.Init(new Org.BouncyCastle.Crypto.KeyGenerationParameters(random, 2048));
            var pair = keys.GenerateKeyPair();
            var name = new Org.BouncyCastle.Asn1.X509.X509Name("CN=" + commonName);
            var generator = new Org.BouncyCastle.X509.X509V3CertificateGenerator();
            generator.SetSerialNumber(Org.BouncyCastle.Math.BigInteger.ProbablePrime(64, random));
            generator.SetIssuerDN(name);
            generator.SetSubjectDN(name);
            generator.SetNotBefore(DateTime.UtcNow.AddDays(-1));
            generator.SetNotAfter(DateTime.UtcNow.AddYears(1));
            generator.SetPublicKey(pair.Public);
            var certificate = generator.Generate(new Org.BouncyCastle.Crypto.Operators.Asn1SignatureFactory("SHA256WITHRSA", pair.Private, random));

            var store = new Org.BouncyCastle.Pkcs.Pkcs12StoreBuilder().Build();
            var entry = new Org.BouncyCastle.Pkcs.X509CertificateEntry(certificate);
            store.SetCertificateEntry(commonName, entry);
            store.SetKeyEntry(commonName, new Org.BouncyCastle.Pkcs.AsymmetricKeyEntry(pair.Private), new[] { entry });
            using (var pfx = new System.IO.MemoryStream())
            {
                store.Save(pfx, "unit".ToCharArray(), random);
                return new X509Certificate2(pfx.ToArray(), "unit", X509KeyStorageFlags.Exportable);
            }
        }

        private async Task Serve()
        {
            while (true)
            {
                TcpClient client;
                try
                {
                    client = await m_listener.AcceptTcpClientAsync().ConfigureAwait(false);
                }
                catch (Exception)
                {
                    return;
                }
                _ = Task.Run(() => Relay(client));
            }
        }

        private async Task Relay(TcpClient client)
        {
            using (client)
            using (var tls = new SslStream(client.GetStream(), false))
            using (var unit = new TcpClient())
            {
                try
                {
                    await tls.AuthenticateAsServerAsync(Certificate, false, System.Security.Authentication.SslProtocols.Tls12, false).ConfigureAwait(false);
                    await unit.ConnectAsync(IPAddress.Loopback, m_httpPort).ConfigureAwait(false);
                    var plain = unit.GetStream();
                    await Task.WhenAny(tls.CopyToAsync(plain), plain.CopyToAsync(tls)).ConfigureAwait(false);
                }
                catch (Exception)
                {
                    // A client that refuses the certificate ends the handshake; the connection is dropped.
                }
            }
        }

        public void Dispose() => m_listener.Stop();
    }
}
