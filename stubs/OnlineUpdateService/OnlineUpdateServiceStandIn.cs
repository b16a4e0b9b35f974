// Stand-in for the vendor's online update service. It serves, from a folder it is given:
//   POST api/v1/Authentication/Token, .../RefreshToken  -> a JWT for the asked system id ("sub"),
//        verified ("SecurityCenterSystemIdVerified") when the id is listed in verified-systems.txt
//   POST api/v1/Updates        -> updates.json: {"Updates":[…],"CompatibilityAlerts":[…]}, each update naming
//        its kind in "$type" (GenericUpdate, LantedorUpdate, MicrosoftUpdate, WindowsUpdate), which the
//        answer gives first in the update, where the update service reads it
//   POST api/v1/Gpacks         -> the entries of gpacks.json whose GpackId was asked for
//   GET  api/v1/ProductReleases -> product-releases.json
//   GET  api/v1/ProductBlueprints -> product-blueprints.json
//   POST api/v1/InstallationRequests -> keeps the body as installation-requests/<new guid>.json, answers true
//   GET  api/v1/Status         -> 200
//   GET  files/<name>          -> the file files/<name>
// Anything else answers 404. The JWT is unsigned: the update service only reads it.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace OnlineUpdateService
{
    public sealed class OnlineUpdateServiceStandIn : IDisposable
    {
        private readonly string _folder;
        private readonly HttpListener _listener = new HttpListener();
        private readonly Thread _thread;

        public OnlineUpdateServiceStandIn(string prefix, string folder)
        {
            _folder = folder;
            _listener.Prefixes.Add(prefix);
            _listener.Start();
            _thread = new Thread(Serve) { IsBackground = true, Name = "OnlineUpdateService" };
            _thread.Start();
        }

        private void Serve()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try { context = _listener.GetContext(); }
                catch (Exception) { return; }
                try { Answer(context); }
                catch (Exception ex) { Write(context.Response, 500, ex.Message, "text/plain"); }
            }
        }

        private void Answer(HttpListenerContext context)
        {
            var path = context.Request.Url.AbsolutePath.Trim('/');
            string body;
            using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8)) body = reader.ReadToEnd();

            if (path.Equals("api/v1/Authentication/Token", StringComparison.OrdinalIgnoreCase))
            {
                var systemId = (string)JObject.Parse(body)["SecurityCenterSystemId"];
                Write(context.Response, 200, TokenAnswer(systemId));
            }
            else if (path.Equals("api/v1/Authentication/RefreshToken", StringComparison.OrdinalIgnoreCase))
            {
                Write(context.Response, 200, TokenAnswer(null));
            }
            else if (path.Equals("api/v1/Updates", StringComparison.OrdinalIgnoreCase))
            {
                var answer = JObject.Parse(ReadOr("updates.json", "{\"Updates\":[],\"CompatibilityAlerts\":[]}"));
                foreach (var update in (answer["Updates"] as JArray ?? new JArray()).OfType<JObject>())
                {
                    var kind = update.Property("$type");
                    kind?.Remove();
                    if (kind != null) update.AddFirst(kind);
                }
                Write(context.Response, 200, answer.ToString(Formatting.None));
            }
            else if (path.Equals("api/v1/Gpacks", StringComparison.OrdinalIgnoreCase))
            {
                var ids = JObject.Parse(body)["Ids"]?.Values<int>().ToList() ?? new System.Collections.Generic.List<int>();
                var gpacks = JArray.Parse(ReadOr("gpacks.json", "[]"));
                Write(context.Response, 200, new JArray(gpacks.Where(g => ids.Contains((int)g["GpackId"]))).ToString(Formatting.None));
            }
            else if (path.Equals("api/v1/ProductReleases", StringComparison.OrdinalIgnoreCase))
            {
                Write(context.Response, 200, ReadOr("product-releases.json", "[]"));
            }
            else if (path.Equals("api/v1/ProductBlueprints", StringComparison.OrdinalIgnoreCase))
            {
                Write(context.Response, 200, ReadOr("product-blueprints.json", "[]"));
            }
            else if (path.Equals("api/v1/InstallationRequests", StringComparison.OrdinalIgnoreCase))
            {
                var requests = Directory.CreateDirectory(Path.Combine(_folder, "installation-requests")).FullName;
                File.WriteAllText(Path.Combine(requests, Guid.NewGuid() + ".json"), body);
                Write(context.Response, 200, "true");
            }
            else if (path.Equals("api/v1/Status", StringComparison.OrdinalIgnoreCase))
            {
                Write(context.Response, 200, "\"OK\"");
            }
            else if (path.StartsWith("files/", StringComparison.OrdinalIgnoreCase)
                     && File.Exists(Path.Combine(_folder, "files", Path.GetFileName(path))))
            {
                var bytes = File.ReadAllBytes(Path.Combine(_folder, "files", Path.GetFileName(path)));
                context.Response.StatusCode = 200;
                context.Response.ContentType = "application/octet-stream";
                context.Response.ContentLength64 = bytes.Length;
                if (context.Request.HttpMethod != "HEAD") context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
            else
            {
                Write(context.Response, 404, "{\"errors\":[]}");
            }
        }

        private string TokenAnswer(string systemId)
        {
            var verified = !string.IsNullOrWhiteSpace(systemId) && File.Exists(Path.Combine(_folder, "verified-systems.txt"))
                && File.ReadAllLines(Path.Combine(_folder, "verified-systems.txt")).Any(l => l.Trim().Equals(systemId, StringComparison.OrdinalIgnoreCase));
            var now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            var payload = new JObject
            {
                ["sub"] = string.IsNullOrWhiteSpace(systemId) ? "anonymous" : systemId,
                ["nbf"] = now - 60,
                ["exp"] = now + 3600,
                ["SecurityCenterSystemIdVerified"] = verified ? "true" : "false"
            };
            var token = Base64Url("{\"alg\":\"none\",\"typ\":\"JWT\"}") + "." + Base64Url(payload.ToString(Formatting.None)) + ".";
            return new JObject { ["Token"] = token, ["RefreshToken"] = Guid.NewGuid().ToString("N") }.ToString(Formatting.None);
        }

        private static string Base64Url(string text)
            => Convert.ToBase64String(Encoding.UTF8.GetBytes(text)).TrimEnd('=').Replace('+', '-').Replace('/', '_');

        private string ReadOr(string fileName, string fallback)
        {
            var file = Path.Combine(_folder, fileName);
            return File.Exists(file) ? File.ReadAllText(file) : fallback;
        }

        private static void Write(HttpListenerResponse response, int status, string text, string contentType = "application/json")
        {
            var bytes = Encoding.UTF8.GetBytes(text ?? string.Empty);
            response.StatusCode = status;
            response.ContentType = contentType;
            response.ContentLength64 = bytes.Length;
            response.OutputStream.Write(bytes, 0, bytes.Length);
            response.Close();
        }

        public void Dispose()
        {
            if (!_listener.IsListening) return;
            _listener.Stop();
            _listener.Close();
        }
    }

    public static class Program
    {
        /// <summary>OnlineUpdateService.exe &lt;folder&gt; [prefix, default http://127.0.0.1:8089/]: serves until Enter.</summary>
        public static int Main(string[] args)
        {
            if (args.Length < 1)
            {
                Console.Error.WriteLine("usage: OnlineUpdateService <folder> [http://127.0.0.1:8089/]");
                return 2;
            }
            var prefix = args.Length > 1 ? args[1] : "http://127.0.0.1:8089/";
            using (new OnlineUpdateServiceStandIn(prefix, args[0]))
            {
                Console.WriteLine($"Online update service stand-in on {prefix}, serving {args[0]}. Enter to stop.");
                Console.ReadLine();
            }
            return 0;
        }
    }
}
