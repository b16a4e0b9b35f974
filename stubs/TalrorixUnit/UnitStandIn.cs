// Stand-in for Talrorix units, the devices StandaloneTalrorixUpgrade pushes firmware to and the SMC driver manages. Each
// port on 127.0.0.1 is one unit: POST /login (or /Login) answers an ".AUTHENTICATION" cookie (a form with username and
// password must match the unit's account); POST /Update/set with that cookie and a multipart body takes the
// "File-Upload" part and stores it as <output folder>/unit-<port>/<file name>; the SMC requests are answered by
// SmcProtocol. Anything else is refused.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

namespace TalrorixUnit
{
    public sealed class UnitStandIn : IDisposable
    {
        private const string AuthenticationCookie = ".AUTHENTICATION";

        private readonly HttpListener m_listener = new HttpListener();
        private readonly ConcurrentDictionary<string, int> m_sessions = new ConcurrentDictionary<string, int>();
        private readonly string m_outputFolder;
        private readonly Task m_serving;
        private readonly ConcurrentDictionary<int, SmcProtocol> m_smc = new ConcurrentDictionary<int, SmcProtocol>();

        public UnitStandIn(string outputFolder, IEnumerable<int> ports)
            : this(outputFolder, ports, "admin", "talrorix", "10.2.0.0")
        {
        }

        /// <summary>Units whose account is <paramref name="username"/>/<paramref name="password"/>, running firmware <paramref name="firmwareVersion"/>.</summary>
        public UnitStandIn(string outputFolder, IEnumerable<int> ports, string username, string password, string firmwareVersion)
            : this(outputFolder, ports, username, password, firmwareVersion, 0)
        {
        }

        /// <summary>As above; the first unit also answers discovery datagrams on UDP port <paramref name="discoveryPort"/> of 127.0.0.1 (none when 0).</summary>
        public UnitStandIn(string outputFolder, IEnumerable<int> ports, string username, string password, string firmwareVersion, int discoveryPort)
        {
            m_outputFolder = outputFolder;
            Username = username;
            Password = password;
            foreach (int port in ports)
            {
                m_listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
                m_smc[port] = new SmcProtocol(port, firmwareVersion);
            }
            m_listener.Start();
            m_serving = Task.Run(Serve);
            if (discoveryPort != 0)
            {
                m_smc.Values.OrderBy(u => u.Port).First().DiscoveryPort = discoveryPort;
                m_discovery = new System.Net.Sockets.UdpClient(new IPEndPoint(IPAddress.Loopback, discoveryPort));
                Task.Run(AnswerDiscovery);
            }
        }

        private System.Net.Sockets.UdpClient m_discovery;

        /// <summary>Answers each "SMC_DISCOVERY_MAGIC_IDENTIFIER" datagram with the first unit's discovery answer.</summary>
        private async Task AnswerDiscovery()
        {
            while (true)
            {
                System.Net.Sockets.UdpReceiveResult received;
                try
                {
                    received = await m_discovery.ReceiveAsync().ConfigureAwait(false);
                }
                catch (Exception)
                {
                    return;
                }
                if (Encoding.UTF8.GetString(received.Buffer) != "SMC_DISCOVERY_MAGIC_IDENTIFIER")
                    continue;
                var unit = m_smc.Values.OrderBy(u => u.Port).First();
                var answer = unit.DiscoveryAnswer("http://127.0.0.1:" + unit.Port);
                await m_discovery.SendAsync(answer, answer.Length, received.RemoteEndPoint).ConfigureAwait(false);
                Log?.Invoke($"unit {unit.Port}: answered discovery from {received.RemoteEndPoint}");
            }
        }

        /// <summary>Told of each thing a unit does.</summary>
        public event Action<string> Log;

        public string Username { get; }

        public string Password { get; }

        /// <summary>The SMC side of the unit on that port.</summary>
        public SmcProtocol Smc(int port) => m_smc[port];

        /// <summary>Where the unit of that port stores what it receives.</summary>
        public string UnitFolder(int port) => Path.Combine(m_outputFolder, "unit-" + port);

        private async Task Serve()
        {
            while (m_listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = await m_listener.GetContextAsync().ConfigureAwait(false);
                }
                catch (Exception) when (!m_listener.IsListening)
                {
                    return;
                }
                catch (HttpListenerException)
                {
                    return;
                }
                catch (ObjectDisposedException)
                {
                    return;
                }
                _ = Task.Run(() => Answer(context));
            }
        }

        private void Answer(HttpListenerContext context)
        {
            HttpListenerRequest request = context.Request;
            int port = request.Url.Port;
            try
            {
                if (request.HttpMethod == "POST" && string.Equals(request.Url.AbsolutePath, "/login", StringComparison.OrdinalIgnoreCase))
                {
                    string form;
                    using (var reader = new StreamReader(request.InputStream, Encoding.UTF8))
                        form = reader.ReadToEnd();
                    var fields = System.Web.HttpUtility.ParseQueryString(form);
                    if (fields["username"] != Username || fields["password"] != Password)
                    {
                        Reply(context, 200, "Wrong username or password");
                        Log?.Invoke($"unit {port}: login refused for {fields["username"]}");
                        return;
                    }
                    string token = Guid.NewGuid().ToString("N");
                    m_sessions[token] = port;
                    context.Response.Headers.Add(HttpResponseHeader.SetCookie, AuthenticationCookie + "=" + token + "; Path=/");
                    Reply(context, 200, "OK");
                    Log?.Invoke($"unit {port}: login");
                }
                else if (request.HttpMethod == "POST" && request.Url.AbsolutePath == "/Update/set")
                {
                    Cookie cookie = request.Cookies[AuthenticationCookie];
                    if (cookie == null || !m_sessions.TryGetValue(cookie.Value, out int sessionPort) || sessionPort != port)
                    {
                        Reply(context, 401, "Not logged in");
                        Log?.Invoke($"unit {port}: upload refused, not logged in");
                        return;
                    }

                    byte[] body;
                    using (var buffer = new MemoryStream())
                    {
                        request.InputStream.CopyTo(buffer);
                        body = buffer.ToArray();
                    }
                    if (!TryReadFilePart(request.ContentType, body, out string fileName, out byte[] contents))
                    {
                        Reply(context, 400, "No File-Upload part");
                        Log?.Invoke($"unit {port}: upload refused, no File-Upload part");
                        return;
                    }

                    string folder = UnitFolder(port);
                    Directory.CreateDirectory(folder);
                    string path = Path.Combine(folder, Path.GetFileName(fileName));
                    File.WriteAllBytes(path, contents);
                    if (m_smc.TryGetValue(port, out var received))
                        received.PackageReceived(contents);
                    if ((request.AcceptTypes ?? new string[0]).Any(a => a.StartsWith("application/xml", StringComparison.Ordinal)))
                        ReplyXml(context, 200, "<FirmwareUpgrade><IsSuccess>true</IsSuccess><Result>Installed</Result></FirmwareUpgrade>");
                    else
                        Reply(context, 200, "Update received");
                    Log?.Invoke($"unit {port}: received {fileName} ({contents.Length} bytes), nobackup={request.QueryString["nobackup"]}, stored in {path}");
                }
                else if (request.HttpMethod == "GET" && request.Url.AbsolutePath == "/Controller/Serial"
                         && !(request.AcceptTypes ?? new string[0]).Any(t => t.StartsWith("application/xml", StringComparison.Ordinal))
                         && m_smc.TryGetValue(port, out var unit))
                {
                    // The serial number is public: a host asks it before enrolling the unit.
                    Reply(context, 200, unit.Serial);
                }
                else if (m_smc.TryGetValue(port, out var smc))
                {
                    Cookie cookie = request.Cookies[AuthenticationCookie];
                    if (cookie == null || !m_sessions.TryGetValue(cookie.Value, out int sessionPort) || sessionPort != port)
                    {
                        Reply(context, 401, "Not logged in");
                        return;
                    }
                    var query = request.QueryString.AllKeys.Where(k => k != null).ToDictionary(k => k, k => request.QueryString[k]);
                    string text;
                    using (var reader = new StreamReader(request.InputStream, Encoding.UTF8))
                        text = reader.ReadToEnd();
                    // The driver names PATCH as "Patch" (its Method enum's name), which the unit takes as well.
                    if (smc.TryAnswer(request.HttpMethod.ToUpperInvariant(), request.Url.AbsolutePath, query, text, out int status, out string xml))
                    {
                        ReplyXml(context, status, xml);
                        Log?.Invoke($"unit {port}: {request.HttpMethod} {request.Url.PathAndQuery}");
                    }
                    else
                    {
                        Reply(context, 404, "Not found");
                    }
                }
                else
                {
                    Reply(context, 404, "Not found");
                }
            }
            catch (Exception ex)
            {
                Log?.Invoke($"unit {port}: {ex.Message}");
                Reply(context, 500, ex.Message);
            }
        }

        /// <summary>Finds the "File-Upload" part of a multipart/form-data body: its file name and bytes.</summary>
        internal static bool TryReadFilePart(string contentType, byte[] body, out string fileName, out byte[] contents)
        {
            fileName = null;
            contents = null;
            Match boundaryMatch = Regex.Match(contentType ?? string.Empty, "boundary=\"?([^\";]+)\"?");
            if (!boundaryMatch.Success)
            {
                return false;
            }

            // Latin-1 keeps one char per byte, so text offsets are byte offsets.
            Encoding latin1 = Encoding.GetEncoding(28591);
            string text = latin1.GetString(body);
            string delimiter = "--" + boundaryMatch.Groups[1].Value;

            int partStart = text.IndexOf(delimiter, StringComparison.Ordinal);
            while (partStart >= 0)
            {
                int headerStart = partStart + delimiter.Length;
                if (string.CompareOrdinal(text, headerStart, "--", 0, 2) == 0)
                {
                    return false;
                }
                int headerEnd = text.IndexOf("\r\n\r\n", headerStart, StringComparison.Ordinal);
                int nextDelimiter = text.IndexOf("\r\n" + delimiter, headerStart, StringComparison.Ordinal);
                if (headerEnd < 0 || nextDelimiter < 0)
                {
                    return false;
                }

                string header = text.Substring(headerStart, headerEnd - headerStart);
                Match disposition = Regex.Match(header, "name=\"File-Upload\"; filename=\"([^\"]*)\"");
                if (disposition.Success)
                {
                    fileName = disposition.Groups[1].Value;
                    int dataStart = headerEnd + 4;
                    contents = new byte[nextDelimiter - dataStart];
                    Array.Copy(body, dataStart, contents, 0, contents.Length);
                    return true;
                }
                partStart = nextDelimiter + 2;
            }
            return false;
        }

        private static void ReplyXml(HttpListenerContext context, int status, string xml)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(xml);
            context.Response.StatusCode = status;
            context.Response.ContentType = "application/xml; protocol=2.0";
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }

        private static void Reply(HttpListenerContext context, int status, string text)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(text);
            context.Response.StatusCode = status;
            context.Response.ContentType = "text/plain; charset=utf-8";
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }

        public void Dispose()
        {
            m_discovery?.Close();
            m_listener.Stop();
            m_listener.Close();
        }
    }
}
