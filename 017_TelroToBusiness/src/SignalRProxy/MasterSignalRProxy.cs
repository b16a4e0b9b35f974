using System;
using System.Collections.Generic;
using Microsoft.AspNet.SignalR.Client;
using Newtonsoft.Json;
using TelroTo.Business.Model.ServiceOptions;
using TelroTo.Business.Model.SignalR.Master;
using TelroTo.Common.Constants;
using TelroTo.Common.Helpers;
using TelroTo.Common.Logging;

namespace TelroTo.Business.SignalRProxy
{
    /// <summary>
    /// Connects to the master's "Master" hub at its address, identifying this slave by the "GusId"
    /// header and its client certificate, and raises <see cref="ExecuteMessageEvent"/> for every
    /// "execute" call the master makes. The connection is kept up: after a drop it is started again.
    /// </summary>
    public class MasterSignalRProxy : IMasterSignalRProxy
    {
        public const string HubName = "Master";
        public const string ExecuteMethod = "execute";

        private readonly ILoggerHelper _logger;
        private readonly IMappingHelper _mappingHelper;
        private readonly MasterSignalRProxyOptions _options;
        private readonly object _lock = new object();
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
                _connection = new HubConnection(_options.MasterAddress, queryString);
                _connection.JsonSerializer = JsonSerializer.Create(new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.Auto });
                _connection.Headers.Add("GusId", _options.GusId ?? string.Empty);
                if (_options.ClientCertificate != null)
                {
                    _connection.AddClientCertificate(_options.ClientCertificate);
                }

                var hub = _connection.CreateHubProxy(HubName);
                hub.On<Message>(ExecuteMethod, message => ExecuteMessageEvent?.Invoke(this, new ExecuteMessageEventArgs(message)));
                _connection.Closed += OnClosed;
                Connect();
            }
        }

        private void Connect()
        {
            var connection = _connection;
            connection?.Start().ContinueWith(task =>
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
    }
}
