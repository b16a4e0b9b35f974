using Lantedor.Diagnostics.Logging;
using Microsoft.AspNet.SignalR.Hubs;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http.Headers;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using TelroTo.Business.Model;
using TelroTo.Business.Model.Alerts;
using TelroTo.Business.Model.Items;
using TelroTo.Business.Model.Products;
using TelroTo.Business.Model.SignalR;
using TelroTo.Business.Model.Updates;
using TelroTo.Common.Constants;
using TelroTo.Common.Helpers;
using TelroTo.Common.RequestHandlers;
using TelroTo.Core.Models;
using TelroTo.OnlineServiceProxy;
using TelroTo.Web.Proxy;
using Unity;
using WebModels = TelroTo.Web.Proxy.Models;

namespace TelroTo.WebApi
{
    /// <summary>
    /// Hosts the update service's HTTP API on the framework's HttpListener: plain HTTP on the Web
    /// API port (GlobalConstants.GetWebApiPort, the WebApiPort setting) and HTTPS on the port
    /// after it (GetHttpsWebApiPort), on every address of this machine; with WebApiPort 4594 these
    /// are the REST ports 4594/4595 that installers and peers call. Requests reach the engine
    /// through the proxy client: a slave enrols with its client certificate, and an operator
    /// approves it with the service password; an approved slave reports its state, products, updates,
    /// alerts and update results with the same certificate. The SignalR hubs (Master, Web, SignalrHub) answer under /signalr/,
    /// created from the service's container.
    /// </summary>
    public class WebApiHost : IDisposable
    {
        /// <summary>The authentication scheme under which installers send the service password.</summary>
        public const string SC_AUTHENTICATION_SCHEME = "ScAuthentication";

        private const string ApiPrefix = "/api/";
        private const string SignalRPrefix = "/signalr/";

        private static readonly Regex ApproveSlaveRoute = SlaveRoute(GlobalConstants.SLAVE_APPROVE_REST_API_ROUTE);

        private readonly IUnityContainer _container;
        private readonly IMappingHelper _mappingHelper;
        private readonly WebProxyClient _proxyClient;
        private readonly IMediator _mediator;
        private readonly IEnumerable<string> _prefixes;
        private readonly ILogger _logger;
        private readonly List<HttpListener> _listeners = new List<HttpListener>();
        private readonly Dictionary<string, Action<HttpListenerContext>> _routes;
        private readonly Dictionary<Regex, Action<HttpListenerContext, string>> _slaveReports;
        private HubDispatcher _hubDispatcher;

        public WebApiHost(IUnityContainer container, IMappingHelper mappingHelper, WebProxyClient proxyClient, IMediator mediator)
            : this(container, mappingHelper, proxyClient, mediator, new[]
            {
                $"http://+:{GlobalConstants.GetWebApiPort()}/",
                $"https://+:{GlobalConstants.GetHttpsWebApiPort()}/"
            })
        {
        }

        internal WebApiHost(IUnityContainer container, IMappingHelper mappingHelper, WebProxyClient proxyClient, IMediator mediator, IEnumerable<string> prefixes)
        {
            _container = container;
            _mappingHelper = mappingHelper;
            _proxyClient = proxyClient;
            _mediator = mediator;
            _prefixes = prefixes;
            _logger = GlobalLogManager.CreateInstanceLogger(this, "WebApiHost") ?? GlobalLogManager.NullLogger;

            _routes = new Dictionary<string, Action<HttpListenerContext>>(StringComparer.OrdinalIgnoreCase)
            {
                ["POST api/v1/Settings/SoftwareInstallationComleted"] = SoftwareInstallationCompleted,
                ["POST " + GlobalConstants.SLAVE_ENROLL_REST_API_ROUTE] = EnrollSlave,
                ["GET " + GlobalConstants.REST_API_ROUTE_PROXY_HAS_INTERNET] = c => WriteJson(c, _proxyClient.HasInternet()),
                ["GET " + GlobalConstants.REST_API_ROUTE_PROXY_IS_LOCAL] = c => WriteJson(c, _proxyClient.IsLocalMachineOnly()),
                ["GET " + GlobalConstants.REST_API_ROUTE_PROXY_HAS_DISK_SPACE] = c => WriteJson(c, _proxyClient.HasDiskSpace(c.Request.QueryString["fileUrl"])),
                ["GET " + GlobalConstants.REST_API_ROUTE_PROXY_GET_DOWNLOAD_TOKEN] = c => WriteJson(c, _proxyClient.GetLegacyDownloadToken()),
                ["GET " + GlobalConstants.REST_API_ROUTE_PROXY_GET_MASTER_PARAMETERS] = c => WriteJson(c, _proxyClient.GetMasterGusParameters()),
                ["GET " + GlobalConstants.REST_API_ROUTE_PROXY_GET_CURRENT_DOWNLOAD_INFO] = c =>
                    WriteJson(c, _mappingHelper.Map<DownloadDetail, Models.CurrentDownloadInformation>(_proxyClient.GetCurrentDownloadInformation())),
            };

            _slaveReports = new Dictionary<Regex, Action<HttpListenerContext, string>>
            {
                [SlaveRoute(GlobalConstants.SLAVE_GUS_STATE_REST_API_ROUTE)] = (c, id) => Hand<GusState>(c, state => _proxyClient.SetSlaveGusState(id, state)),
                [SlaveRoute(GlobalConstants.V2_SLAVE_PRODUCTS_REST_API_ROUTE)] = (c, id) => Hand<List<Product>>(c, products => _proxyClient.SetSlaveProducts(id, products), WebServiceBase.AnswerSettings),
                [SlaveRoute(GlobalConstants.V2_SLAVE_UPDATES_REST_API_ROUTE)] = (c, id) => Hand<List<Update>>(c, updates => _proxyClient.SetSlaveUpdates(id, updates), WebServiceBase.AnswerSettings),
                [SlaveRoute(GlobalConstants.V2_SLAVE_ALERTS_REST_API_ROUTE)] = (c, id) => Hand<List<Alert>>(c, alerts => _proxyClient.SetSlaveAlerts(id, alerts)),
                [SlaveRoute(GlobalConstants.V2_SLAVE_UPDATE_RESULTS_REST_API_ROUTE)] = (c, id) => Hand<InstallationRequests>(c, results =>
                    _proxyClient.SetSlaveUpdateResults(Guid.Parse(c.Request.QueryString["requestId"]), results)),
            };
        }

        /// <summary>
        /// Starts listening. A prefix that cannot be bound (HTTPS without a certificate bound to
        /// its port, a port in use) is logged and left out; the others still serve.
        /// </summary>
        public void StartHost()
        {
            _hubDispatcher = new HubDispatcher(_container.Resolve<IAssemblyLocator>().GetAssemblies(), type => _container.Resolve(type));
            foreach (var prefix in _prefixes)
            {
                var listener = new HttpListener();
                listener.Prefixes.Add(prefix);
                try
                {
                    listener.Start();
                }
                catch (Exception ex)
                {
                    _logger.TraceError(ex, $"The web API cannot listen on {prefix}");
                    listener.Close();
                    continue;
                }

                _listeners.Add(listener);
                new Thread(() => Listen(listener)) { IsBackground = true, Name = "WebApiHost " + prefix }.Start();
                _logger.TraceInformation($"The web API listens on {prefix}");
            }

            if (_listeners.Count == 0)
            {
                throw new InvalidOperationException("The web API host could not listen on any of its addresses.");
            }
        }

        private void Listen(HttpListener listener)
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception)
                {
                    // The listener was stopped.
                    return;
                }

                ThreadPool.QueueUserWorkItem(_ => Handle(context));
            }
        }

        private void Handle(HttpListenerContext context)
        {
            if (context.Request.Url.AbsolutePath.StartsWith(SignalRPrefix, StringComparison.OrdinalIgnoreCase))
            {
                _hubDispatcher.ProcessRequest(context).ContinueWith(task =>
                {
                    if (task.IsFaulted)
                    {
                        _logger.TraceError(task.Exception.GetBaseException(), $"The SignalR hubs failed on {context.Request.Url}");
                        TrySetStatus(context, HttpStatusCode.InternalServerError);
                    }

                    CloseResponse(context);
                });
                return;
            }

            try
            {
                var path = context.Request.Url.AbsolutePath;
                var relative = path.Substring(1).TrimEnd('/');
                var approve = ApproveSlaveRoute.Match(relative);
                if (approve.Success && context.Request.HttpMethod == "POST")
                {
                    ApproveSlave(context, Uri.UnescapeDataString(approve.Groups["id"].Value));
                }
                else if (!path.StartsWith(ApiPrefix, StringComparison.OrdinalIgnoreCase))
                {
                    context.Response.StatusCode = (int)HttpStatusCode.NotFound;
                }
                else if (context.Request.HttpMethod == "GET" && path.StartsWith(ApiPrefix + GlobalConstants.SHARED_GPACK_FOLDER_NAME + "/", StringComparison.OrdinalIgnoreCase))
                {
                    GetSharedGpack(context, Uri.UnescapeDataString(path.Substring((ApiPrefix + GlobalConstants.SHARED_GPACK_FOLDER_NAME + "/").Length)));
                }
                else if (context.Request.HttpMethod == "PUT" && _slaveReports.Keys.FirstOrDefault(r => r.IsMatch(relative)) is Regex report)
                {
                    TakeSlaveReport(context, report.Match(relative).Groups["id"], _slaveReports[report]);
                }
                else if (_routes.TryGetValue(context.Request.HttpMethod + " " + relative, out var route))
                {
                    route(context);
                }
                else
                {
                    context.Response.StatusCode = (int)HttpStatusCode.NotFound;
                }
            }
            catch (Exception ex)
            {
                _logger.TraceError(ex, $"The web API failed on {context.Request.HttpMethod} {context.Request.Url}");
                TrySetStatus(context, HttpStatusCode.InternalServerError);
            }
            finally
            {
                CloseResponse(context);
            }
        }

        private static void CloseResponse(HttpListenerContext context)
        {
            try
            {
                context.Response.Close();
            }
            catch (Exception)
            {
                // The client has gone.
            }
        }

        /// <summary>
        /// An installer tells the service that an installation finished. It must carry the
        /// service password as "Authorization: ScAuthentication &lt;password&gt;"; any other is
        /// refused with 401 and the engine is not told.
        /// </summary>
        private void SoftwareInstallationCompleted(HttpListenerContext context)
        {
            if (!IsScAuthenticated(context, "an installation notice"))
            {
                return;
            }

            var arguments = ReadJson<WebModels.SoftwareInstallationArguments>(context.Request);
            if (arguments == null)
            {
                context.Response.StatusCode = (int)HttpStatusCode.BadRequest;
                return;
            }

            _proxyClient.SoftwareInstallationCompleted(arguments);
            context.Response.StatusCode = (int)HttpStatusCode.OK;
        }

        /// <summary>
        /// True when the request carries the service password; otherwise it is answered 401.
        /// </summary>
        private bool IsScAuthenticated(HttpListenerContext context, string what)
        {
            var header = context.Request.Headers["Authorization"];
            if (!string.IsNullOrEmpty(header) && AuthenticationHeaderValue.TryParse(header, out var authorization)
                && string.Equals(authorization.Scheme, SC_AUTHENTICATION_SCHEME, StringComparison.OrdinalIgnoreCase)
                && !string.IsNullOrEmpty(authorization.Parameter)
                && _proxyClient.ValidateCurrentPassword(authorization.Parameter))
            {
                return true;
            }

            _logger.TraceWarning($"Refused {what}: the ScAuthentication password is missing or wrong");
            context.Response.StatusCode = (int)HttpStatusCode.Unauthorized;
            context.Response.AddHeader("WWW-Authenticate", SC_AUTHENTICATION_SCHEME);
            return false;
        }

        /// <summary>
        /// A slave enrols: its name and ids come in the body, its certificate is the TLS client
        /// certificate it presented, and a request from this machine is local. The answer is the
        /// slave's enrolment state.
        /// </summary>
        private void EnrollSlave(HttpListenerContext context)
        {
            var request = ReadJson<SlaveEnrollmentRequest>(context.Request);
            if (request == null)
            {
                context.Response.StatusCode = (int)HttpStatusCode.BadRequest;
                return;
            }

            request.Certificate = HubDispatcher.GetClientCertificate(context);
            request.IsLocal = context.Request.IsLocal;
            WriteJson(context, _proxyClient.EnrollSlave(request));
        }

        /// <summary>
        /// An operator approves a pending slave; it takes the service password, as the
        /// installation notice does.
        /// </summary>
        private void ApproveSlave(HttpListenerContext context, string slaveId)
        {
            if (IsScAuthenticated(context, "a slave approval"))
            {
                WriteJson(context, _proxyClient.ApproveSlave(slaveId));
            }
        }

        /// <summary>
        /// A slave reports to this master. It is heard only as a slave the master has approved: by the
        /// TLS client certificate it presents (read as the enrolment route reads it), which must be the
        /// one the master holds for it, and, on a route that names an id, by that id. Any other is
        /// answered 403 and the engine is not told.
        /// </summary>
        private void TakeSlaveReport(HttpListenerContext context, Group id, Action<HttpListenerContext, string> report)
        {
            var slaveId = _proxyClient.GetApprovedSlaveId(HubDispatcher.GetClientCertificate(context), id.Success ? Uri.UnescapeDataString(id.Value) : null);
            if (slaveId == null)
            {
                _logger.TraceWarning($"Refused a report to {context.Request.Url.AbsolutePath}: it is not from an approved slave with that id and certificate");
                context.Response.StatusCode = (int)HttpStatusCode.Forbidden;
                return;
            }

            report(context, slaveId);
        }

        /// <summary>
        /// Hands what a slave reported to the engine; a body that is none is answered 400.
        /// </summary>
        private static void Hand<T>(HttpListenerContext context, Action<T> hand, JsonSerializerSettings settings = null) where T : class
        {
            var body = ReadJson<T>(context.Request, settings);
            if (body == null)
            {
                context.Response.StatusCode = (int)HttpStatusCode.BadRequest;
                return;
            }

            hand(body);
            context.Response.StatusCode = (int)HttpStatusCode.OK;
        }

        /// <summary>
        /// A peer downloads a gpack this service shares. Only a file directly in the shared folder
        /// is served.
        /// </summary>
        private void GetSharedGpack(HttpListenerContext context, string fileName)
        {
            var folder = _proxyClient.GetSharedGpacksFolder();
            if (string.IsNullOrEmpty(fileName) || fileName != Path.GetFileName(fileName) || !File.Exists(Path.Combine(folder, fileName)))
            {
                context.Response.StatusCode = (int)HttpStatusCode.NotFound;
                return;
            }

            using (var file = File.OpenRead(Path.Combine(folder, fileName)))
            {
                context.Response.StatusCode = (int)HttpStatusCode.OK;
                context.Response.ContentType = "application/octet-stream";
                context.Response.ContentLength64 = file.Length;
                file.CopyTo(context.Response.OutputStream);
            }
        }

        /// <summary>A route of the slaves' (GlobalConstants), its {id} taken as the group "id".</summary>
        private static Regex SlaveRoute(string route) => new Regex("^" + route.Replace("{id}", "(?<id>[^/]+)") + "$", RegexOptions.IgnoreCase);

        private static T ReadJson<T>(HttpListenerRequest request, JsonSerializerSettings settings = null) where T : class
        {
            using (var reader = new StreamReader(request.InputStream, request.ContentEncoding ?? Encoding.UTF8))
            {
                try
                {
                    return JsonConvert.DeserializeObject<T>(reader.ReadToEnd(), settings);
                }
                catch (JsonException)
                {
                    return null;
                }
            }
        }

        private static void WriteJson(HttpListenerContext context, object value)
        {
            var body = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(value));
            context.Response.StatusCode = (int)HttpStatusCode.OK;
            context.Response.ContentType = "application/json; charset=utf-8";
            context.Response.ContentLength64 = body.Length;
            context.Response.OutputStream.Write(body, 0, body.Length);
        }

        private static void TrySetStatus(HttpListenerContext context, HttpStatusCode status)
        {
            try
            {
                context.Response.StatusCode = (int)status;
            }
            catch (Exception)
            {
                // Headers were already sent.
            }
        }

        public void Dispose()
        {
            foreach (var listener in _listeners)
            {
                try
                {
                    listener.Stop();
                    listener.Close();
                }
                catch (ObjectDisposedException)
                {
                }
            }

            _listeners.Clear();
            _hubDispatcher?.Dispose();
        }
    }
}
