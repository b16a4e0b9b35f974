// Stand-in for ASP.NET SignalR 2 (Microsoft.AspNet.SignalR.Core): the server end of the hubs, on the
// requests of an HttpListener under the hub path ("/signalr/..."). It speaks enough of SignalR 2's
// protocol for Microsoft.AspNet.SignalR.Client 2.x over long polling: negotiate, connect, start, poll,
// reconnect, send (a hub method call answered with its result or error), abort and ping. A hub is
// found by its name in the given assemblies and created for each call by the given activator; a
// connection that neither polls nor sends for the disconnect timeout is disconnected. What a hub
// context or a hub's Clients send (GlobalHost.ConnectionManager) is queued to the connections that
// joined that hub and handed to their next poll.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.AspNet.SignalR.Infrastructure;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Microsoft.AspNet.SignalR.Hubs
{
    public class HubDispatcher : IDisposable
    {
        /// <summary>
        /// Fixed here, while SignalR reads both from GlobalHost.Configuration, where these are also
        /// the defaults.
        /// </summary>
        private static readonly TimeSpan DisconnectTimeout = TimeSpan.FromSeconds(30);
        private static readonly TimeSpan PollTimeout = TimeSpan.FromSeconds(110);

        private readonly Dictionary<string, Type> _hubs;
        private readonly Func<Type, object> _activate;
        private readonly JsonSerializer _serializer = JsonSerializer.CreateDefault();
        private readonly ConcurrentDictionary<string, Connection> _connections = new ConcurrentDictionary<string, Connection>();
        private readonly ConnectionManager _manager;
        private readonly Timer _timer;

        /// <summary>
        /// SignalR's own dispatcher takes a HubConfiguration and finds and creates hubs through the
        /// dependency resolver; this one searches only the given assemblies and creates hubs with
        /// the given activator.
        /// </summary>
        public HubDispatcher(IEnumerable<Assembly> assemblies, Func<Type, object> activate)
        {
            _hubs = assemblies.SelectMany(a => a.GetExportedTypes())
                .Where(t => typeof(Hub).IsAssignableFrom(t) && !t.IsAbstract)
                .ToDictionary(ConnectionManager.HubName, StringComparer.OrdinalIgnoreCase);
            _activate = activate;
            _manager = (ConnectionManager)GlobalHost.ConnectionManager;
            _manager.Sent += OnSent;
            _timer = new Timer(_ => DisconnectIdle(), null, TimeSpan.FromSeconds(5), TimeSpan.FromSeconds(5));
        }

        /// <summary>Answers one request under the hub path; the caller closes the response.</summary>
        public async Task ProcessRequest(HttpListenerContext context)
        {
            var request = context.Request;
            var action = request.Url.AbsolutePath.TrimEnd('/');
            action = action.Substring(action.LastIndexOf('/') + 1).ToLowerInvariant();
            if (action == "negotiate")
            {
                // Unlike SignalR, whose token carries the protected connection id and user name,
                // the token here is only a random key into _connections.
                var connection = new Connection { Id = Guid.NewGuid().ToString(), Token = Guid.NewGuid().ToString("N") };
                _connections[connection.Token] = connection;
                // SignalR offers WebSockets where it can and a keep-alive by default; this answer
                // never does (TryWebSockets false, KeepAliveTimeout null), so the client skips
                // WebSockets and does no keep-alive monitoring.
                Write(context, new JObject
                {
                    ["Url"] = request.Url.AbsolutePath.Substring(0, request.Url.AbsolutePath.LastIndexOf('/')),
                    ["ConnectionToken"] = connection.Token,
                    ["ConnectionId"] = connection.Id,
                    ["KeepAliveTimeout"] = null,
                    ["DisconnectTimeout"] = DisconnectTimeout.TotalSeconds,
                    ["ConnectionTimeout"] = PollTimeout.TotalSeconds,
                    ["TryWebSockets"] = false,
                    ["ProtocolVersion"] = request.QueryString["clientProtocol"],
                    ["TransportConnectTimeout"] = 5.0,
                    ["LongPollDelay"] = 0.0
                });
                return;
            }

            if (action == "ping")
            {
                Write(context, new JObject { ["Response"] = "pong" });
                return;
            }

            var token = request.QueryString["connectionToken"];
            if (token == null || !_connections.TryGetValue(token, out var current) || request.QueryString["transport"] != "longPolling")
            {
                // Another transport, or a connection this host does not know (e.g. from before a restart).
                context.Response.StatusCode = (int)HttpStatusCode.BadRequest;
                return;
            }

            current.LastSeen = DateTime.UtcNow;
            switch (action)
            {
                case "connect":
                    current.HubNames = JArray.Parse(request.QueryString["connectionData"] ?? "[]")
                        .Select(h => (string)((JObject)h).GetValue("Name", StringComparison.OrdinalIgnoreCase))
                        .Where(_hubs.ContainsKey).Select(n => ConnectionManager.HubName(_hubs[n])).ToList();
                    current.Request = new HubRequest(context);
                    try
                    {
                        await RunOnHubs(current, hub => hub.OnConnected());
                    }
                    catch (Exception)
                    {
                        _connections.TryRemove(token, out _);
                        throw;
                    }
                    current.Connected = true;
                    // The cursor is a per-connection counter; unlike SignalR, the messageId a
                    // client sends back on poll or reconnect is never read, so each poll simply
                    // takes what is queued.
                    Write(context, new JObject { ["C"] = current.Cursor.ToString(), ["S"] = 1, ["M"] = new JArray() });
                    return;
                case "start":
                    Write(context, new JObject { ["Response"] = "started" });
                    return;
                case "reconnect":
                    current.Request = new HubRequest(context);
                    await RunOnHubs(current, hub => hub.OnReconnected());
                    await Poll(context, current);
                    return;
                case "poll":
                    await Poll(context, current);
                    return;
                case "send":
                    Write(context, await Invoke(current, ReadData(request)));
                    return;
                case "abort":
                    await Disconnect(current, true);
                    return;
                default:
                    context.Response.StatusCode = (int)HttpStatusCode.NotFound;
                    return;
            }
        }

        private async Task Poll(HttpListenerContext context, Connection connection)
        {
            TaskCompletionSource<bool> waiting;
            lock (connection)
            {
                connection.Poll?.TrySetResult(true);
                waiting = connection.Poll = new TaskCompletionSource<bool>();
                if (connection.Messages.Count > 0 || !connection.Connected) waiting.TrySetResult(true);
            }

            await Task.WhenAny(waiting.Task, Task.Delay(PollTimeout));
            var messages = new JArray();
            lock (connection)
            {
                if (connection.Poll == waiting) connection.Poll = null;
                while (connection.Messages.Count > 0) messages.Add(connection.Messages.Dequeue());
                connection.LastSeen = DateTime.UtcNow;
            }

            var response = new JObject { ["C"] = connection.Cursor.ToString(), ["M"] = messages };
            if (!connection.Connected) response["D"] = 1;
            Write(context, response);
        }

        /// <summary>Calls the hub method a client names ({"H","M","A","I"}) and answers its result or error.</summary>
        private async Task<JObject> Invoke(Connection connection, JObject call)
        {
            // Unlike SignalR, no hub pipeline modules run and the caller state ("S") is neither
            // given to the hub nor sent back.
            var answer = new JObject { ["I"] = call.Value<string>("I") };
            var hubName = call.Value<string>("H");
            var name = call.Value<string>("M");
            var args = call["A"] as JArray ?? new JArray();
            try
            {
                if (hubName == null || !_hubs.TryGetValue(hubName, out var hubType) || !connection.HubNames.Contains(ConnectionManager.HubName(hubType)))
                {
                    throw new InvalidOperationException($"'{hubName}' Hub could not be resolved.");
                }

                // A HubMethodName attribute is not honoured here, unlike in SignalR: a method is
                // matched by its own name, ignoring case, and by argument count.
                var method = hubType.GetMethods(BindingFlags.Public | BindingFlags.Instance)
                    .FirstOrDefault(m => !m.IsSpecialName && m.DeclaringType != typeof(object) && !m.DeclaringType.Namespace.StartsWith(typeof(Hub).Namespace, StringComparison.Ordinal)
                        && string.Equals(m.Name, name, StringComparison.OrdinalIgnoreCase) && m.GetParameters().Length == args.Count)
                    ?? throw new InvalidOperationException($"'{name}' method could not be resolved.");
                var parameters = method.GetParameters().Select((p, i) => args[i].ToObject(p.ParameterType, _serializer)).ToArray();
                var hub = Create(hubType, connection);
                try
                {
                    var result = method.Invoke(hub, parameters);
                    if (result is Task task)
                    {
                        await task;
                        result = task.GetType().IsGenericType ? task.GetType().GetProperty("Result").GetValue(task) : null;
                    }

                    if (method.ReturnType != typeof(void) && method.ReturnType != typeof(Task))
                    {
                        answer["R"] = result == null ? JValue.CreateNull() : JToken.FromObject(result, _serializer);
                    }
                }
                finally
                {
                    hub.Dispose();
                }
            }
            catch (Exception ex)
            {
                // SignalR answers only a generic error for a failed call unless detailed errors
                // are enabled or the exception is a HubException; this stub always answers the
                // exception's message.
                answer["E"] = (ex is TargetInvocationException && ex.InnerException != null ? ex.InnerException : ex).Message;
            }

            return answer;
        }

        private async Task Disconnect(Connection connection, bool stopCalled)
        {
            if (!_connections.TryRemove(connection.Token, out _)) return;
            lock (connection)
            {
                connection.Connected = false;
                connection.Poll?.TrySetResult(true);
            }

            if (connection.Request != null)
            {
                await RunOnHubs(connection, hub => hub.OnDisconnected(stopCalled));
            }
        }

        private void DisconnectIdle()
        {
            foreach (var connection in _connections.Values.ToList())
            {
                if (connection.Poll == null && DateTime.UtcNow - connection.LastSeen > DisconnectTimeout)
                {
                    Disconnect(connection, false).ContinueWith(t => t.Exception, TaskContinuationOptions.OnlyOnFaulted);
                }
            }
        }

        private async Task RunOnHubs(Connection connection, Func<Hub, Task> call)
        {
            foreach (var name in connection.HubNames)
            {
                var hub = Create(_hubs[name], connection);
                try
                {
                    await call(hub);
                }
                finally
                {
                    hub.Dispose();
                }
            }
        }

        private Hub Create(Type hubType, Connection connection)
        {
            var hub = (Hub)_activate(hubType);
            var name = ConnectionManager.HubName(hubType);
            // Only Context and Clients are set; unlike SignalR, Groups is not, as this stub keeps
            // no groups.
            hub.Context = new HubCallerContext(connection.Request, connection.Id);
            hub.Clients = (IHubCallerConnectionContext<dynamic>)_manager.CallerClients(typeof(object), name, connection.Id);
            for (var type = hubType; type != typeof(Hub); type = type.BaseType)
            {
                if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Hub<>))
                {
                    var clientType = type.GetGenericArguments()[0];
                    type.GetProperty(nameof(Hub.Clients), BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly).SetValue(hub, _manager.CallerClients(clientType, name, connection.Id));
                }
            }

            return hub;
        }

        private void OnSent(HubInvocation invocation)
        {
            var message = new JObject
            {
                ["H"] = invocation.Hub,
                ["M"] = invocation.Method,
                ["A"] = new JArray((invocation.Args ?? new object[0]).Select(a => a == null ? JValue.CreateNull() : JToken.FromObject(a, _serializer)))
            };
            foreach (var connection in _connections.Values)
            {
                if (!connection.HubNames.Contains(invocation.Hub, StringComparer.OrdinalIgnoreCase)
                    || (invocation.ConnectionIds != null && !invocation.ConnectionIds.Contains(connection.Id)))
                {
                    continue;
                }

                lock (connection)
                {
                    connection.Messages.Enqueue(message);
                    connection.Cursor++;
                    connection.Poll?.TrySetResult(true);
                }
            }
        }

        private static JObject ReadData(HttpListenerRequest request)
        {
            string body;
            using (var reader = new StreamReader(request.InputStream, Encoding.UTF8))
            {
                body = reader.ReadToEnd();
            }

            var data = body.Split('&').Select(p => p.Split(new[] { '=' }, 2)).FirstOrDefault(p => p[0] == "data");
            return JObject.Parse(Uri.UnescapeDataString(data?[1].Replace('+', ' ') ?? "{}"));
        }

        private static void Write(HttpListenerContext context, JObject value)
        {
            var body = Encoding.UTF8.GetBytes(value.ToString(Formatting.None));
            context.Response.ContentType = "application/json; charset=UTF-8";
            context.Response.ContentLength64 = body.Length;
            context.Response.OutputStream.Write(body, 0, body.Length);
        }

        public void Dispose()
        {
            _manager.Sent -= OnSent;
            _timer.Dispose();
            foreach (var connection in _connections.Values)
            {
                lock (connection)
                {
                    connection.Connected = false;
                    connection.Poll?.TrySetResult(true);
                }
            }

            _connections.Clear();
        }

        /// <summary>
        /// The TLS client certificate of a request, or null. Mono's GetClientCertificate gives a disposed
        /// copy, so under Mono it is read from the connection's TLS stream (Mono.Security, by reflection).
        /// </summary>
        public static X509Certificate2 GetClientCertificate(HttpListenerContext context)
        {
            if (!context.Request.IsSecureConnection) return null;
            var monoTls = Type.GetType("Mono.Security.Interface.MonoTlsProviderFactory, Mono.Security")?.GetMethod("GetMonoSslStream", new[] { typeof(HttpListenerContext) });
            if (monoTls == null) return context.Request.GetClientCertificate();
            var stream = monoTls.Invoke(null, new object[] { context });
            var certificate = (X509Certificate)stream?.GetType().GetProperty("RemoteCertificate").GetValue(stream);
            return certificate == null ? null : new X509Certificate2(certificate);
        }

        private sealed class Connection
        {
            public string Id;
            public string Token;
            public bool Connected;
            public long Cursor;
            public DateTime LastSeen = DateTime.UtcNow;
            public List<string> HubNames = new List<string>();
            public HubRequest Request;
            public readonly Queue<JToken> Messages = new Queue<JToken>();
            public TaskCompletionSource<bool> Poll;
        }

        /// <summary>The headers, query and client certificate of the request that (re)connected.</summary>
        private sealed class HubRequest : IRequest
        {
            /// <summary>
            /// SignalR's request also gives the URL, cookies, user and form; here only headers,
            /// query and an environment holding at most ssl.ClientCertificate exist.
            /// </summary>
            public HubRequest(HttpListenerContext context)
            {
                var request = context.Request;
                Headers = new Values(request.Headers);
                QueryString = new Values(request.QueryString);
                Environment = new Dictionary<string, object>();
                X509Certificate2 certificate = GetClientCertificate(context);
                if (certificate != null) Environment["ssl.ClientCertificate"] = certificate;
            }

            public INameValueCollection Headers { get; }
            public INameValueCollection QueryString { get; }
            public IDictionary<string, object> Environment { get; }
        }

        private sealed class Values : INameValueCollection
        {
            private readonly NameValueCollection _values;

            public Values(NameValueCollection values)
            {
                _values = new NameValueCollection(values);
            }

            public string this[string key] => _values[key];
            public IEnumerable<string> GetValues(string key) => _values.GetValues(key) ?? new string[0];

            public IEnumerator<KeyValuePair<string, string>> GetEnumerator()
                => _values.AllKeys.Select(k => new KeyValuePair<string, string>(k, _values[k])).GetEnumerator();

            System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
        }
    }
}
