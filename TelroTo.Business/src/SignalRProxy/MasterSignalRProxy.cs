using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Security;
using Microsoft.AspNet.SignalR.Client;
using Microsoft.AspNet.SignalR.Client.Http;
using Newtonsoft.Json.Linq;
using TelroTo.Business.Model.MasterMessages;
using TelroTo.Business.Model.ServiceOptions;
using TelroTo.Common.Constants;
using TelroTo.Common.Extensions;
using TelroTo.Common.Helpers;
using TelroTo.Common.Logging;

namespace TelroTo.Business.SignalRProxy
{
    /// <summary>
    /// Connects to the "Master" hub of the master at its address (a host name, reached on the
    /// service's HTTPS port), identifying this slave by the "GusId" header and its client
    /// certificate, and raises <see cref="ExecuteMessageEvent"/> for every "execute" call the master
    /// makes, read by its message Id into the receiving message types (an update by its ClassName).
    /// The connection is kept up: after a drop it is started again.
    /// </summary>
    public class MasterSignalRProxy : IMasterSignalRProxy
    {
        public const string HubName = "Master";
        public const string ExecuteMethod = "execute";

        private readonly ILoggerHelper _logger;
        private readonly IMappingHelper _mappingHelper;
        private readonly MasterSignalRProxyOptions _options;
        private readonly object _lock = new object();
        private static readonly Dictionary<Guid, Type> MessageTypes = new Dictionary<Guid, Type>
        {
            { GlobalConstants.MASTER_GET_UPDATES_MESSAGE_ID, typeof(GetUpdatesMessage) },
            { GlobalConstants.MASTER_UPDATE_MESSAGE_ID, typeof(UpdateMessage) },
            { GlobalConstants.MASTER_SET_CONFIGURATION_MESSAGE_ID, typeof(SetConfigurationMessage) },
            { GlobalConstants.MASTER_ENROLLMENT_STATE_MESSAGE_ID, typeof(EnrollmentStateMessage) },
            { GlobalConstants.MASTER_GET_UPDATE_RESULTS_MESSAGE_ID, typeof(GetUpdateResultsMessage) }
        };
        private HubConnection _connection;
        private bool _stopped;

        public event EventHandler OnConnected;
        public event EventHandler<ExecuteMessageEventArgs> ExecuteMessageEvent;

        public MasterSignalRProxy(ILogHelperFactory logHelperFactory, IMappingHelper mappingHelper, MasterSignalRProxyOptions options)
        {
            _logger = logHelperFactory.CreateLoggerHelper(nameof(MasterSignalRProxy));
            _mappingHelper = mappingHelper;
            _options = options ?? throw new ArgumentNullException(nameof(options));
        }

        public void Start()
        {
            lock (_lock)
            {
                _stopped = false;
                if (_connection != null) return;

                var queryString = new Dictionary<string, string>
                {
                    { GlobalConstants.SIGNALR_MASTER_GUS_API_VERSION_QUERY_PARAMETER, GlobalConstants.INSTALLED_GUS_API_VERSION.ToString() }
                };
                var masterUri = new UriBuilder(Uri.UriSchemeHttps, _options.MasterAddress, GlobalConstants.REST_DEFAULT_PORT_HTTPS).Uri;
                _connection = new HubConnection(masterUri.ToString(), queryString);
                _connection.Headers.Add("GusId", _options.GusId ?? string.Empty);
                if (_options.ClientCertificate != null)
                {
                    _connection.AddClientCertificate(_options.ClientCertificate);
                }

                var hub = _connection.CreateHubProxy(HubName);
                hub.On<JObject>(ExecuteMethod, OnExecute);
                _connection.Closed += OnClosed;
                Connect();
            }
        }

        private void Connect()
        {
            var connection = _connection;
            connection?.Start(new CertificateHttpClient(connection)).ContinueWith(task =>
            {
                if (task.IsFaulted)
                {
                    _logger.TraceError(task.Exception?.GetBaseException(), $"Failed to connect to Master %%(MasterAddress={_options.MasterAddress})%%");
                    return;
                }
                _logger.TraceInformation($"Connected to Master %%(MasterAddress={_options.MasterAddress})%%");
                OnConnected?.Invoke(this, EventArgs.Empty);
            });
        }

        private void OnExecute(JObject json)
        {
            Message message;
            try
            {
                if (!MessageTypes.TryGetValue(json[nameof(Message.Id)]?.ToObject<Guid>() ?? Guid.Empty, out var type))
                {
                    _logger.TraceWarning($"Unknown message from Master %%(Id={json[nameof(Message.Id)]})%%");
                    return;
                }

                // An update list holds several kinds of update; each says its kind by ClassName.
                var updates = json[nameof(UpdateMessage.Updates)] as JArray;
                json.Remove(nameof(UpdateMessage.Updates));
                message = (Message)json.ToObject(type);
                if (message is UpdateMessage updateMessage && updates != null)
                {
                    updateMessage.Updates = updates.Select(update => (Update)update.ToObject(
                        typeof(Update).Assembly.GetType($"{typeof(Update).Namespace}.{update.Value<string>(nameof(Update.ClassName))}", true))).ToList();
                }
            }
            catch (Exception exception)
            {
                _logger.TraceError(exception, $"Unreadable message from Master %%(Message={json})%%");
                return;
            }

            ExecuteMessageEvent?.Invoke(this, new ExecuteMessageEventArgs(message));
        }

        private void OnClosed()
        {
            lock (_lock)
            {
                if (_stopped || _connection == null) return;
            }
            Connect();
        }

        public void Stop()
        {
            HubConnection connection;
            lock (_lock)
            {
                _stopped = true;
                connection = _connection;
                _connection = null;
            }
            if (connection != null)
            {
                connection.Closed -= OnClosed;
                connection.Stop();
                connection.Dispose();
            }
        }

        public bool IsConnected()
        {
            lock (_lock)
                return _connection != null && _connection.State == ConnectionState.Connected;
        }

        public void Dispose()
        {
            Stop();
        }

        /// <summary>
        /// The client's own HTTP client hands the connection's certificates to a WebRequestHandler, which
        /// Mono never presents; an HttpClientHandler does, once told to present them as they are. It
        /// checks the master's certificate as the WebRequestHandler would, through ServicePointManager's
        /// callback.
        /// </summary>
        private sealed class CertificateHttpClient : DefaultHttpClient
        {
            private readonly IConnection _connection;

            public CertificateHttpClient(IConnection connection)
            {
                _connection = connection;
            }

            protected override HttpMessageHandler CreateHandler()
            {
                var handler = new HttpClientHandler
                {
                    ServerCertificateCustomValidationCallback = (message, certificate, chain, errors) =>
                        ServicePointManager.ServerCertificateValidationCallback?.Invoke(message, certificate, chain, errors) ?? errors == SslPolicyErrors.None
                };
                handler.ClientCertificates.AddRange(_connection.Certificates);
                handler.PresentClientCertificates();
                return handler;
            }
        }
    }
}
