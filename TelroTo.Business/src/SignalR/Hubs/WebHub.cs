/*
 * Reports connections on the Web hub to the web hub wrapper with a context that carries only the
 * connection id. Connects and reconnects both call the wrapper's OnConnected; disconnects are not
 * overridden and reach only the base hub.
 */
namespace TelroTo.Business.SignalR.Hubs {
    using System.Threading.Tasks;
    using Interfaces;
    using Model.SignalR;
    using Wrappers;
    using Microsoft.AspNet.SignalR;
    using Microsoft.AspNet.SignalR.Hubs;

    [HubName("Web")]
    public class WebHub : Hub {
        private readonly IWebHubWrapper _wrapper;

        public WebHub(IWebHubWrapper wrapper) {
            _wrapper = wrapper;
        }

        public override System.Threading.Tasks.Task OnConnected() {
            HandleOnConnected();
            return base.OnConnected();
        }

        public override System.Threading.Tasks.Task OnReconnected() {
            HandleOnConnected();
            return base.OnReconnected();
        }

        private void HandleOnConnected() {
            // Collect connection context informations
            GusHubConnectionContext connectionContext = new GusHubConnectionContext {
                ConnectionId = Context.ConnectionId
            };

            _wrapper.OnConnected(connectionContext);
        }
    }
}
