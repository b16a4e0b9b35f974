// Stand-in for the online services that TelroTo.Modules.Core's proxies talk to: the system report service
// (tokens, "is a report needed" queries, report submissions, firmware recommendations, online logs), the GUS
// web service (data collection uploads) and the download center (its version). It listens on a prefix of this
// machine, keeps what it receives in memory (and uploaded files in a folder) and answers from that:
// - POST api/token gives a new token; every other api/ call of the report service needs one of its tokens
//   (Authorization: Bearer), else 401.
// - a report kind is needed by a token holder until that holder submitted a report of that kind;
// - firmware recommendations echo each model's version as its own recommendation, with the status Unknown,
//   since the stand-in knows no firmware;
// - an upload completes when the bytes have the size and MD5 digest that its request announced, else it fails.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ReportService
{
    public sealed class ReportServiceStandIn : IDisposable
    {
        public const string ApiVersion = "1.0";

        private static readonly string[] ReportKinds = { "inventory", "machine", "diagnostic", "archiverstats" };

        private readonly HttpListener _listener = new HttpListener();
        private readonly string _uploadFolder;
        private readonly ConcurrentDictionary<string, string> _tokens = new ConcurrentDictionary<string, string>();
        private readonly ConcurrentDictionary<string, byte> _submitted = new ConcurrentDictionary<string, byte>();
        private readonly ConcurrentDictionary<Guid, JObject> _uploads = new ConcurrentDictionary<Guid, JObject>();
        private Task _loop;

        public ReportServiceStandIn(string prefix, string uploadFolder)
        {
            Prefix = prefix.EndsWith("/") ? prefix : prefix + "/";
            _uploadFolder = uploadFolder;
            _listener.Prefixes.Add(Prefix);
        }

        public string Prefix { get; }

        /// <summary>Everything submitted, as "kind" and the JSON body, in order of arrival.</summary>
        public ConcurrentQueue<KeyValuePair<string, JToken>> Received { get; } = new ConcurrentQueue<KeyValuePair<string, JToken>>();

        public void Start()
        {
            Directory.CreateDirectory(_uploadFolder);
            _listener.Start();
            _loop = Task.Run(Listen);
        }

        public void Dispose()
        {
            try { _listener.Stop(); } catch (ObjectDisposedException) { }
            _listener.Close();
        }

        private async Task Listen()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = await _listener.GetContextAsync().ConfigureAwait(false);
                }
                catch (Exception)
                {
                    return;
                }
                var _ = Task.Run(() => Handle(context));
            }
        }

        private void Handle(HttpListenerContext context)
        {
            try
            {
                var request = context.Request;
                var path = request.Url.AbsolutePath.Trim('/');
                var method = request.HttpMethod;

                if (method == "PUT" && path.StartsWith("uploads/"))
                {
                    Answer(context, 200, ReceiveUpload(path.Substring("uploads/".Length), request));
                    return;
                }

                if (method == "POST" && path == "api/uploads")
                {
                    Answer(context, 200, RequestUpload(ReadJson(request)));
                    return;
                }

                if (method == "GET" && path == "api/downloadcenter/version")
                {
                    Answer(context, 200, ApiVersion);
                    return;
                }

                if (method == "POST" && path == "api/token")
                {
                    var token = Guid.NewGuid().ToString("N");
                    _tokens[token] = (string)ReadJson(request)["MachineNameHash"] ?? string.Empty;
                    Answer(context, 200, token);
                    return;
                }

                var header = request.Headers["Authorization"] ?? string.Empty;
                var holder = header.StartsWith("Bearer ") ? header.Substring(7) : null;
                if (holder == null || !_tokens.ContainsKey(holder))
                {
                    Answer(context, 401, "A token of this service is required.");
                    return;
                }

                if (method == "GET" && path == "api/version")
                {
                    Answer(context, 200, ApiVersion);
                    return;
                }

                var parts = path.Split('/');
                if (method == "GET" && parts.Length == 3 && parts[2] == "needed" && (ReportKinds.Contains(parts[1]) || parts[1] == "firmware"))
                {
                    Answer(context, 200, !_submitted.ContainsKey(holder + "/" + parts[1]));
                    return;
                }

                if (method == "POST" && parts.Length == 2 && (ReportKinds.Contains(parts[1]) || parts[1] == "logs"))
                {
                    var body = ReadJson(request);
                    Received.Enqueue(new KeyValuePair<string, JToken>(parts[1], body));
                    _submitted[holder + "/" + parts[1]] = 0;
                    Answer(context, 200, true);
                    return;
                }

                if (method == "POST" && path == "api/firmware/recommendations")
                {
                    var report = ReadJson(request);
                    Received.Enqueue(new KeyValuePair<string, JToken>("firmware", report));
                    _submitted[holder + "/firmware"] = 0;
                    Answer(context, 200, Recommend(report));
                    return;
                }

                Answer(context, 404, "Unknown request " + method + " " + path);
            }
            catch (Exception exception)
            {
                Answer(context, 400, exception.Message);
            }
        }

        private JObject Recommend(JToken report)
        {
            JArray Firmwares(string list) => new JArray((report[list] as JArray ?? new JArray()).Select(model => new JObject
            {
                ["Manufacturer"] = model["Manufacturer"],
                ["ModelName"] = model["ModelName"],
                ["OriginalFirmwareVersion"] = model["FirmwareVersion"],
                ["FirmwareVersion"] = model["FirmwareVersion"],
                ["Status"] = 0,
                ["DriverName"] = model["DriverName"],
                ["DriverGuid"] = model["DriverGuid"],
                ["HostedDriverGuid"] = model["HostedDriverGuid"]
            }));
            JArray Platforms(string list) => new JArray((report[list] as JArray ?? new JArray()).Select(model => new JObject
            {
                ["Manufacturer"] = model["Manufacturer"],
                ["ModelName"] = model["ModelName"],
                ["OriginalPlatformVersion"] = model["PlatformVersion"],
                ["PlatformVersion"] = model["PlatformVersion"],
                ["Status"] = 0
            }));

            var now = DateTime.UtcNow;
            return new JObject
            {
                ["LastUpdateTimestamp"] = now,
                ["ExpirationTimestamp"] = now.AddDays(7),
                ["FallbackLanguage"] = report["DirectoryLanguage"],
                ["ServiceBaseUrl"] = Prefix,
                ["VideoRecommendedFirmwares"] = Firmwares("VideoModelFirmwares"),
                ["AccessControlRecommendedFirmwares"] = Firmwares("AccessControlModelFirmwares"),
                ["LPRRecommendedFirmwares"] = Firmwares("LPRModelFirmwares"),
                ["InterfaceModuleRecommendedFirmwares"] = Firmwares("InterfaceModuleModelFirmwares"),
                ["VideoRecommendedPlatforms"] = Platforms("VideoModelPlatforms"),
                ["AccessControlRecommendedPlatforms"] = Platforms("AccessControlModelPlatforms"),
                ["LPRRecommendedPlatforms"] = Platforms("LPRModelPlatforms")
            };
        }

        private JObject RequestUpload(JToken uploadRequest)
        {
            var id = Guid.NewGuid();
            var upload = new JObject
            {
                ["Id"] = id,
                ["FileId"] = Guid.NewGuid(),
                ["Url"] = Prefix + "uploads/" + id.ToString("N"),
                ["Request"] = uploadRequest
            };
            _uploads[id] = upload;
            Received.Enqueue(new KeyValuePair<string, JToken>("upload-request", uploadRequest));
            return new JObject { ["Id"] = upload["Id"], ["FileId"] = upload["FileId"], ["Url"] = upload["Url"] };
        }

        private JObject ReceiveUpload(string id, HttpListenerRequest request)
        {
            if (!Guid.TryParse(id, out var uploadId) || !_uploads.TryGetValue(uploadId, out var upload))
            {
                throw new InvalidOperationException("No upload was requested for " + id);
            }

            byte[] content;
            using (var memory = new MemoryStream())
            {
                request.InputStream.CopyTo(memory);
                content = memory.ToArray();
            }

            var announced = upload["Request"];
            string digest;
            using (var md5 = MD5.Create())
            {
                digest = "md5:" + string.Concat(md5.ComputeHash(content).Select(b => b.ToString("x2")));
            }
            var fileName = (string)announced["FileName"] ?? id;
            var complete = content.LongLength == (long?)announced["FileSize"] &&
                           string.Equals(digest, (string)announced["Digest"], StringComparison.OrdinalIgnoreCase);
            if (complete)
            {
                File.WriteAllBytes(Path.Combine(_uploadFolder, uploadId.ToString("N") + "_" + Path.GetFileName(fileName)), content);
            }

            return new JObject
            {
                ["Id"] = upload["Id"],
                ["FileId"] = upload["FileId"],
                ["FileName"] = fileName,
                ["State"] = complete ? 2 : 3
            };
        }

        private static JToken ReadJson(HttpListenerRequest request)
        {
            using (var reader = new StreamReader(request.InputStream, Encoding.UTF8))
            {
                var text = reader.ReadToEnd();
                return string.IsNullOrWhiteSpace(text) ? new JObject() : JToken.Parse(text);
            }
        }

        private static void Answer(HttpListenerContext context, int status, object body)
        {
            try
            {
                var bytes = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(body));
                context.Response.StatusCode = status;
                context.Response.ContentType = "application/json";
                context.Response.ContentLength64 = bytes.Length;
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
            catch (Exception)
            {
                // The client went away.
            }
        }
    }
}
