// Stand-in for the Security Center platform server (directory) that TelroTo.Modules.Core's SecurityCenterProxy
// asks. It answers from a directory description it is given (JSON, see DirectoryJson in the README):
//   ServerAdmin, License, Database: objects returned as they are;
//   Units: { "accesscontrol": [..], "lpr": [..], "video": [..], "interfacemodules": [..], "patrollers": [..] };
//   Cameras, Roles, Agents, ArchiverStats (by agent id): lists/objects;
//   Users: [ { "Name", "Token", "IsAdministrator" } ] for web token checks;
//   ServerAdminToken: when set, every call needs "Authorization: Bearer <it>", else 401.
// Federated units (IsFederated true) are left out when asked for NotFederated. Units added with
// POST api/units/{kind} are kept and raise a UnitAdded notification; POST api/events adds any notification.
// The recommended firmware report is kept as it was last put.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace PlatformServer
{
    public sealed class PlatformServerStandIn : IDisposable
    {
        private static readonly Dictionary<string, string> UnitEntityTypes = new Dictionary<string, string>
        {
            ["accesscontrol"] = "Platform_AccessControlUnit",
            ["lpr"] = "Platform_LPR",
            ["video"] = "Platform_Camera",
            ["interfacemodules"] = "Platform_IO",
            ["patrollers"] = "Unit"
        };

        private readonly HttpListener _listener = new HttpListener();
        private readonly object _lock = new object();
        private readonly JObject _directory;
        private readonly List<JObject> _events = new List<JObject>();
        private JToken _recommendedFirmware = new JObject();

        public PlatformServerStandIn(string prefix, JObject directory)
        {
            Prefix = prefix.EndsWith("/") ? prefix : prefix + "/";
            _directory = directory;
            _listener.Prefixes.Add(Prefix);
        }

        public string Prefix { get; }

        public void Start()
        {
            _listener.Start();
            Task.Run(Listen);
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
                lock (_lock)
                {
                    Answer(context, Route(context.Request));
                }
            }
            catch (Exception exception)
            {
                Write(context, 400, exception.Message);
            }
        }

        private Tuple<int, object> Route(HttpListenerRequest request)
        {
            var path = request.Url.AbsolutePath.Trim('/');
            var method = request.HttpMethod;
            var parts = path.Split('/');
            var notFederated = string.Equals(request.QueryString["federatedState"], "NotFederated", StringComparison.OrdinalIgnoreCase);

            if (method == "POST" && path == "api/tokens/validate")
            {
                var token = (string)ReadJson(request)["Token"];
                var user = (_directory["Users"] as JArray ?? new JArray()).FirstOrDefault(u => token != null && (string)u["Token"] == token);
                return user == null
                    ? Result(401, "Unknown web token.")
                    : Result(200, new JObject { ["Name"] = user["Name"], ["IsAdministrator"] = user["IsAdministrator"] ?? false });
            }

            var expected = (string)_directory["ServerAdminToken"];
            if (!string.IsNullOrEmpty(expected) && request.Headers["Authorization"] != "Bearer " + expected)
            {
                return Result(401, "The server administration token is required.");
            }

            switch (method + " " + (parts.Length > 1 ? parts[1] : string.Empty))
            {
                case "GET serveradmin":
                    return Section("ServerAdmin");
                case "GET license":
                    return Section("License");
                case "GET database":
                    return Section("Database");
                case "GET cameras":
                    return Result(200, Filter(List("Cameras"), notFederated));
                case "GET roles" when parts.Length == 2:
                    return Result(200, Filter(List("Roles"), notFederated));
                case "GET roles" when parts.Length == 4 && parts[3] == "agents":
                    return Result(200, new JArray(List("Agents").Where(a => string.Equals((string)a["RoleId"], parts[2], StringComparison.OrdinalIgnoreCase))));
                case "GET agents" when parts.Length == 4 && parts[3] == "archiverstat":
                    var stat = _directory["ArchiverStats"]?[Uri.UnescapeDataString(parts[2])];
                    return stat == null ? Result(404, "No statistics for this agent.") : Result(200, stat);
                case "GET units" when parts.Length == 3 && UnitEntityTypes.ContainsKey(parts[2]):
                    return Result(200, Filter(Units(parts[2]), notFederated));
                case "POST units" when parts.Length == 3 && parts[2] == "query":
                    var ids = new HashSet<string>(ReadJson(request).Select(id => ((string)id).ToLowerInvariant()));
                    return Result(200, new JArray(UnitEntityTypes.Keys.SelectMany(Units)
                        .Where(u => ids.Contains(((string)u["Id"] ?? string.Empty).ToLowerInvariant()))
                        .Where(u => !notFederated || (bool?)u["IsFederated"] != true)));
                case "POST units" when parts.Length == 3 && UnitEntityTypes.ContainsKey(parts[2]):
                    var unit = (JObject)ReadJson(request);
                    if (unit["Id"] == null)
                    {
                        unit["Id"] = Guid.NewGuid().ToString();
                    }
                    UnitList(parts[2]).Add(unit);
                    AddEvent(new JObject { ["EventType"] = "UnitAdded", ["EntityId"] = unit["Id"] });
                    return Result(200, unit);
                case "GET events":
                    long.TryParse(request.QueryString["after"], out var after);
                    return Result(200, new JArray(_events.Where(e => (long)e["Sequence"] > after)));
                case "POST events":
                    return Result(200, AddEvent((JObject)ReadJson(request)));
                case "GET recommendedfirmware":
                    return Result(200, _recommendedFirmware);
                case "PUT recommendedfirmware":
                    _recommendedFirmware = ReadJson(request);
                    return Result(200, true);
                default:
                    return Result(404, "Unknown request " + method + " " + path);
            }
        }

        private JObject AddEvent(JObject notification)
        {
            notification["Sequence"] = _events.Count + 1;
            _events.Add(notification);
            return notification;
        }

        private IEnumerable<JToken> Units(string kind)
        {
            // Each unit is sent with the entity type of its kind, as the directory types its units.
            return UnitList(kind).Select(u =>
            {
                var copy = (JObject)u.DeepClone();
                copy["EntityType"] = UnitEntityTypes[kind];
                return copy;
            }).ToList();
        }

        private JArray UnitList(string kind)
        {
            var units = _directory["Units"] as JObject;
            if (units == null)
            {
                _directory["Units"] = units = new JObject();
            }
            if (!(units[kind] is JArray list))
            {
                units[kind] = list = new JArray();
            }
            return list;
        }

        private IEnumerable<JToken> List(string name) => _directory[name] as JArray ?? new JArray();

        private static JArray Filter(IEnumerable<JToken> items, bool notFederated) =>
            new JArray(items.Where(i => !notFederated || (bool?)i["IsFederated"] != true));

        private Tuple<int, object> Section(string name) =>
            _directory[name] == null ? Result(404, name + " is not known.") : Result(200, _directory[name]);

        private static Tuple<int, object> Result(int status, object body) => Tuple.Create(status, body);

        private static JToken ReadJson(HttpListenerRequest request)
        {
            using (var reader = new StreamReader(request.InputStream, Encoding.UTF8))
            {
                var text = reader.ReadToEnd();
                return string.IsNullOrWhiteSpace(text) ? new JObject() : JToken.Parse(text);
            }
        }

        private static void Answer(HttpListenerContext context, Tuple<int, object> result) => Write(context, result.Item1, result.Item2);

        private static void Write(HttpListenerContext context, int status, object body)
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
