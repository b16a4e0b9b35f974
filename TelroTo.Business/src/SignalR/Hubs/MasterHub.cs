/*
 * Forwards connects and disconnects on the Master hub to the master hub wrapper, each with a
 * context holding the connection id, the GusId request header and the TLS client certificate. The
 * context is rebuilt from the request on every event; reconnects are not overridden, so they reach
 * only the base hub.
 */
namespace TelroTo.Business.SignalR.Hubs {
    using System;
    using System.Security.Cryptography.X509Certificates;
    using System.Threading.Tasks;
    using TelroTo.Business.Model.SignalR;
    using TelroTo.Business.SignalR.Wrappers;
    using Microsoft.AspNet.SignalR;
    using Microsoft.AspNet.SignalR.Hubs;
    using System.Linq;

    [HubName("Master")]
    public class MasterHub : Hub<IMasterHubClient> {
        private readonly IMasterHubWrapper _wrapper;

        public MasterHub(IMasterHubWrapper wrapper) {
            _wrapper = wrapper;
        }

        public override System.Threading.Tasks.Task OnConnected() {
            HandleOnConnected();
            return base.OnConnected();
        }

        public override Task OnDisconnected(bool stopCalled) {
            HandleOnDisconnected();
            return base.OnDisconnected(stopCalled);
        }

        private void HandleOnConnected() {
            MasterHubConnectionContext connectionContext = GetConnectionContext();

            _wrapper.OnConnected(connectionContext);
        }

        private void HandleOnDisconnected() {
            MasterHubConnectionContext connectionContext = GetConnectionContext();

            _wrapper.OnDisconnected(connectionContext);
        }

        private MasterHubConnectionContext GetConnectionContext() {
            // Lets get the client certificate for this connection context
            object clientCertificate = null;
            // The lookup result is not checked; if the OWIN entry is missing or is not an
            // X509Certificate2, ClientCertificate ends up null.
            Context.Request.Environment.TryGetValue("ssl.ClientCertificate", out clientCertificate);
            // Construct context
            MasterHubConnectionContext connectionContext = new MasterHubConnectionContext {
                ConnectionId = Context.ConnectionId,
                GusId = GetGusId(),
                ClientCertificate = clientCertificate as X509Certificate2
            };

            return connectionContext;
        }

        private string GetGusId() {
            // An empty value list gives null, and more than one GusId value makes SingleOrDefault
            // throw.
            return Context.Headers.GetValues("GusId").SingleOrDefault();
        }
    }
}
