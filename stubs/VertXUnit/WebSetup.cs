// The unit's web setup over HTTPS (its self-signed certificate), as the secure driver uses it, each page behind basic
// authentication as root with the unit's password: cgi-bin/Config.cgi ("key=value" lines; a POST of "key=value&…" sets
// them), SupplementalConfiguration.cgi ("Version=" the running firmware), GatewayInformation.cgi, AddUnconfigured.cgi,
// OpinTls.cgi?file=server.crt|server.key|client.crt (the posted PEM kept under /mnt/flash/opin/), ?action=pem (the
// server certificate and key joined into server.pem, which the TLS channel presents from then on) and ?action=enable.
// These pages and their keys are the tree's own, not a real unit's. One request a connection.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Cryptography.X509Certificates;
using System.Text;

namespace VertXUnit
{
    internal sealed class WebSetup : TcpService
    {
        private const string OpinFolder = "/mnt/flash/opin/";
        private static readonly string[] Protocols = { "Telnet", "FTP", "SSH", "Http", "Api" };
        private readonly X509Certificate2 m_certificate;

        public WebSetup(Unit unit, int port, X509Certificate2 certificate) : base(unit, port) => m_certificate = certificate;

        /// <summary>The certificate the unit's TLS channel presents: the uploaded one once joined into server.pem, else its own.</summary>
        public static X509Certificate2 OpinCertificate(Unit unit, X509Certificate2 own)
        {
            var pem = unit.LocalPath(OpinFolder + "server.pem");
            if (!File.Exists(pem))
                return own;
            var store = new Org.BouncyCastle.Pkcs.Pkcs12StoreBuilder().Build();
            Org.BouncyCastle.Pkcs.X509CertificateEntry certificate = null;
            Org.BouncyCastle.Crypto.AsymmetricKeyParameter key = null;
            using (var reader = new StreamReader(pem))
            {
                var pemReader = new Org.BouncyCastle.OpenSsl.PemReader(reader);
                for (object item; (item = pemReader.ReadObject()) != null;)
                {
                    if (item is Org.BouncyCastle.X509.X509Certificate x509)
                        certificate = new Org.BouncyCastle.Pkcs.X509CertificateEntry(x509);
                    else if (item is Org.BouncyCastle.Crypto.AsymmetricCipherKeyPair pair)
                        key = pair.Private;
                    else if (item is Org.BouncyCastle.Crypto.AsymmetricKeyParameter parameter && parameter.IsPrivate)
                        key = parameter;
                }
            }
            store.SetKeyEntry("opin", new Org.BouncyCastle.Pkcs.AsymmetricKeyEntry(key), new[] { certificate });
            using (var pfx = new MemoryStream())
            {
                store.Save(pfx, "unit".ToCharArray(), new Org.BouncyCastle.Security.SecureRandom());
                return new X509Certificate2(pfx.ToArray(), "unit", X509KeyStorageFlags.Exportable);
            }
        }

        protected override void Serve(TcpClient client)
        {
            using (var tls = new SslStream(client.GetStream(), false))
            {
                try
                {
                    tls.AuthenticateAsServer(m_certificate, false, System.Security.Authentication.SslProtocols.Tls12, false);
                    var headers = ReadHeaders(tls);
                    var target = headers[0].Split(' ')[1];
                    // Only Content-Length sizes the body in this stub, so a chunked request body
                    // is read as empty, while an HTTP/1.1 server must decode it.
                    var length = headers.Where(h => h.StartsWith("Content-Length:", StringComparison.OrdinalIgnoreCase)).Select(h => int.Parse(h.Substring(15).Trim())).FirstOrDefault();
                    var body = new byte[length];
                    for (int read = 0, n; read < length && (n = tls.Read(body, read, length - read)) > 0; read += n) { }
                    var expected = "Basic " + Convert.ToBase64String(Encoding.ASCII.GetBytes("root:" + Unit.Configuration.Password));
                    // The header must match "Basic " and the encoded credentials exactly in this
                    // stub, while HTTP treats the scheme name case-insensitively, so "basic …" is
                    // answered 401 here.
                    if (!headers.Any(h => h.StartsWith("Authorization:", StringComparison.OrdinalIgnoreCase) && h.Substring(14).Trim() == expected))
                    {
                        Respond(tls, "401 Unauthorized", "WWW-Authenticate: Basic realm=\"VertX\"\r\n", "");
                        return;
                    }
                    Unit.Trace("Web setup: " + headers[0]);
                    var answer = Page(target, body);
                    Respond(tls, answer == null ? "404 Not Found" : "200 OK", "", answer ?? "");
                }
                catch (Exception e) when (e is IOException || e is System.Security.Authentication.AuthenticationException)
                {
                    Unit.Trace("Web setup connection ended: " + e.Message);
                }
            }
        }

        private string Page(string target, byte[] body)
        {
            var parts = target.Split(new[] { '?' }, 2);
            var query = parts.Length > 1 ? parts[1] : "";
            var configuration = Unit.Configuration;
            switch (parts[0])
            {
                case "/cgi-bin/Config.cgi":
                    foreach (var setting in Encoding.ASCII.GetString(body).Split('&').Where(s => s.Contains('=')).Select(s => s.Split(new[] { '=' }, 2)))
                        configuration[WebKey(Uri.UnescapeDataString(setting[0]))] = Uri.UnescapeDataString(setting[1]);
                    var lines = new Dictionary<string, string>
                    {
                        ["IPAddr"] = configuration.Address.ToString(), ["MACAddr"] = configuration.MacAddress, ["EncKey"] = configuration.SharedSeed ?? "",
                        ["ServerIP"] = configuration["ServerIP"] ?? "", ["EncComms"] = configuration["EncComms"] ?? "No",
                    };
                    foreach (var protocol in Protocols)
                        lines[protocol] = configuration[protocol] ?? "yes";
                    return string.Concat(lines.Select(line => line.Key + "=" + line.Value + "\n"));
                case "/cgi-bin/SupplementalConfiguration.cgi":
                    return "Version=" + Unit.Firmware + "\n";
                case "/cgi-bin/GatewayInformation.cgi":
                    return "MACAddr=" + configuration.MacAddress + "\nVersion=" + Unit.Firmware + "\n";
                case "/cgi-bin/AddUnconfigured.cgi":
                    return "";
                case "/cgi-bin/OpinTls.cgi":
                    if (query == "file=server.crt" || query == "file=server.key" || query == "file=client.crt")
                        Write(OpinFolder + query.Substring(5), body);
                    else if (query == "action=pem")
                        Write(OpinFolder + "server.pem", File.ReadAllBytes(Unit.LocalPath(OpinFolder + "server.crt"))
                            .Concat(File.ReadAllBytes(Unit.LocalPath(OpinFolder + "server.key"))).ToArray());
                    else if (query == "action=enable")
                        configuration["OpinTLS"] = "yes";
                    else
                        return null;
                    return "";
                default:
                    return null;
            }
        }

        /// <summary>The web page's shared key is the unit's shared seed; the other keys are kept under their own names.</summary>
        private static string WebKey(string key) => key == "EncKey" ? "SharedSeed" : key;

        private void Write(string unitPath, byte[] content)
        {
            var path = Unit.LocalPath(unitPath);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllBytes(path, content);
        }

        private static List<string> ReadHeaders(Stream stream)
        {
            var headers = new List<string>();
            var line = new StringBuilder();
            for (int b; (b = stream.ReadByte()) >= 0;)
            {
                if (b == '\n')
                {
                    if (line.Length == 0)
                        return headers;
                    headers.Add(line.ToString());
                    line.Clear();
                }
                else if (b != '\r')
                    line.Append((char)b);
            }
            throw new IOException("The request ended before its headers did");
        }

        private static void Respond(Stream stream, string status, string headers, string body)
        {
            var content = Encoding.ASCII.GetBytes(body);
            var head = Encoding.ASCII.GetBytes("HTTP/1.1 " + status + "\r\n" + headers + "Content-Type: text/plain\r\nContent-Length: " + content.Length + "\r\nConnection: close\r\n\r\n");
            stream.Write(head, 0, head.Length);
            stream.Write(content, 0, content.Length);
            stream.Flush();
        }
    }
}
