/*
 * Handles connections on the hub named SignalrHub. On connect and reconnect it builds a connection
 * context from the query string and passes it to the legacy hub wrapper; on disconnect it passes
 * only the connection id. In each case the wrapper runs before the base hub method.
 */
namespace TelroTo.Business.SignalR.Hubs {
    using System.Diagnostics.CodeAnalysis;

    using Business.Interfaces;
    using Business.Model.SignalR;
    using Business.SignalR.Wrappers;

    using Common.Resources;

    using Microsoft.AspNet.SignalR;
    using Microsoft.AspNet.SignalR.Hubs;

    using Model;

    [HubName("SignalrHub")]
    [SuppressMessage("StyleCop.CSharp.NamingRules", "SA1300:ElementMustBeginWithUpperCaseLetter", Justification = "SignalR naming conventions are mixed camel/pascal case.")]
    public class LegacyHub : Hub {
        private readonly ISettingBusiness _settingBusiness;
        private readonly ILegacyHubWrapper _wrapper;

        public LegacyHub(ILegacyHubWrapper wrapper, ISettingBusiness settingBusiness) {
            _settingBusiness = settingBusiness;
            _wrapper = wrapper;
        }

        public override System.Threading.Tasks.Task OnDisconnected(bool stopCalled) {
            _wrapper.OnDisconnected(Context.ConnectionId);
            return base.OnDisconnected(stopCalled);
        }

        public override System.Threading.Tasks.Task OnConnected() {
            HandleOnConnected();
            return base.OnConnected();
        }

        /// <summary>
        /// Reconnects run the same handler as new connections, so the wrapper receives OnConnected
        /// again for an existing connection id.
        /// </summary>
        public override System.Threading.Tasks.Task OnReconnected() {
            HandleOnConnected();
            return base.OnReconnected();
        }

        private void HandleOnConnected() {
            int masterGusApiVersion;

            // If the master API version is unknown, we treat it as zero.
            if (!int.TryParse(Context.QueryString["masterGusApiVersion"], out masterGusApiVersion)) {
                // A missing or non-numeric value such as "abc" gives API version 0.
                masterGusApiVersion = 0;
            }

            // Collect connection context informations
            var connectionContext = new LegacyHubConnectionContext {
                ConnectionId = Context.ConnectionId,
                ApiVersion = masterGusApiVersion
            };

            string connectionTypePropertyName = "connectionType";
            // If connectionType is absent or blank, the connection falls back to Web and the
            // caller receives an addWarning with an empty first argument and the refresh-page
            // resource text; a non-blank value is mapped through the setting business.
            if (!string.IsNullOrWhiteSpace(Context.QueryString[connectionTypePropertyName])) {
                var connectionType =
                    _settingBusiness.GetSignalRConnectionType(Context.QueryString[connectionTypePropertyName]);

                connectionContext.ConnectionType = connectionType;
            } else {
                // Fallback to web
                connectionContext.ConnectionType = SignalRConnectionType.Web;

                // Send a courtesy callback
                Clients.Caller.addWarning(
                    string.Empty,
                    CommonResources.STE_SIGNAL_R_REFRESH_PAGE);
            }

            _wrapper.OnConnected(connectionContext);
        }
    }
}
