// Stand-in for the platform server's REST API. HTTPS (TLS with the certificate it is given) on
// 127.0.0.1; each request path (without query) is answered with the file of the folder named after
// it, '/' replaced by '_' and ".json" added (e.g. REST/v2/Entities/Servers ->
// REST_v2_Entities_Servers.json). The root paths ("REST/v2", "v1") answer 200 with an empty body;
// any other path without a file answers 404. Requests are recorded (method, path, Authorization).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Authentication;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;

namespace PlatformRestServer
{
    public sealed class PlatformRestServerStandIn : IDisposable
    {
        private readonly TcpListener _listener;
        private readonly X509Certificate2 _certificate;
        private readonly string _folder;
        private readonly Thread _thread;
        private volatile bool _stopped;

        public List<string> Requests { get; } = new List<string>();
        public int Port { get; }

        public PlatformRestServerStandIn(X509Certificate2 certificate, string folder)
        {
            _certificate = certificate;
            _folder = folder;
            _listener = new TcpListener(IPAddress.Loopback, 0);
            _listener.Start();
            Port = ((IPEndPoint)_listener.LocalEndpoint).Port;
            _thread = new Thread(Serve) { IsBackground = true, Name = "PlatformRestServer" };
            _thread.Start();
        }

        private void Serve()
        {
            while (!_stopped)
            {
                TcpClient client;
                try { client = _listener.AcceptTcpClient(); }
                catch (Exception) { return; }
                ThreadPool.QueueUserWorkItem(_ => Handle(client));
            }
        }

        private void Handle(TcpClient client)
        {
            using (client)
            {
                try
                {
                    using (var ssl = new SslStream(client.GetStream(), false))
                    {
                        ssl.AuthenticateAsServer(_certificate, false, SslProtocols.Tls12, false);
                        var reader = new StreamReader(ssl, Encoding.ASCII, false, 1, true);
                        var requestLine = reader.ReadLine() ?? string.Empty;
                        var parts = requestLine.Split(' ');
                        string line, authorization = null;
                        var length = 0;
                        while (!string.IsNullOrEmpty(line = reader.ReadLine()))
                        {
                            if (line.StartsWith("Content-Length:", StringComparison.OrdinalIgnoreCase)) int.TryParse(line.Substring(15).Trim(), out length);
                            if (line.StartsWith("Authorization:", StringComparison.OrdinalIgnoreCase)) authorization = line.Substring(14).Trim();
                        }
                        // Only a Content-Length body is read here, and a chunked request body is
                        // left unread, although an HTTP/1.1 server has to accept the chunked
                        // transfer coding.
                        if (length > 0) reader.ReadBlock(new char[length], 0, length);
                        var path = parts.Length > 1 ? parts[1].Split('?')[0].Trim('/') : string.Empty;
                        lock (Requests) Requests.Add($"{parts[0]} {path} {authorization}");
                        var (status, body) = Answer(path);
                        var bytes = Encoding.UTF8.GetBytes(body);
                        var head = Encoding.ASCII.GetBytes($"HTTP/1.1 {status} {(status == 200 ? "OK" : "Not Found")}\r\nContent-Type: application/json\r\nContent-Length: {bytes.Length}\r\nConnection: close\r\n\r\n");
                        ssl.Write(head, 0, head.Length);
                        ssl.Write(bytes, 0, bytes.Length);
                        ssl.Flush();
                    }
                }
                catch (Exception)
                {
                    // A client that drops the connection ends only its own request.
                }
            }
        }

        private (int, string) Answer(string path)
        {
            var file = Path.Combine(_folder, path.Replace('/', '_') + ".json");
            if (File.Exists(file)) return (200, File.ReadAllText(file));
            if (path.Equals("REST/v2", StringComparison.OrdinalIgnoreCase) || path.Equals("v1", StringComparison.OrdinalIgnoreCase)) return (200, string.Empty);
            return (404, string.Empty);
        }

        public void Dispose()
        {
            _stopped = true;
            _listener.Stop();
        }
    }
}
