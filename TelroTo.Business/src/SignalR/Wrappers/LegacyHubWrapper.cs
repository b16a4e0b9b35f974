/*
 * Relays service state, GUS state and product data to every client of the legacy SignalR hub,
 * mapping business models to their legacy shapes first, and tracks one connection as
 * MasterContext. OnConnected and OnDisconnected update that context under a lock, so hub callbacks
 * on different threads see a consistent value. OnConnectedEvent is raised after the lock is
 * released, for every incoming context.
 */
using TelroTo.Business.Model;
using TelroTo.Business.Model.SignalR;
using TelroTo.Business.SignalR.Hubs;
using TelroTo.Common;
using TelroTo.Common.Helpers;
using System;
using Microsoft.AspNet.SignalR;

namespace TelroTo.Business.SignalR.Wrappers
{
    public class LegacyHubWrapper : ILegacyHubWrapper
    {
        private readonly IMappingHelper _mappingHelper;
        /// <summary>
        /// Resolved from GlobalHost on each access rather than cached; the Clients members are
        /// dynamic, so method names such as setServiceState are bound only at runtime.
        /// </summary>
        private IHubContext LegacyHub => GlobalHost.ConnectionManager.GetHubContext<LegacyHub>();

        public LegacyHubWrapper(IMappingHelper mappingHelper)
        {
            _mappingHelper = mappingHelper;
        }

        public LegacyHubConnectionContext MasterContext { get; private set; }
        public event EventHandler<LegacyHubConnectionContext> OnConnectedEvent;

        private readonly object _masterContextLock = new object();

        public void SendServiceState(UpdateServiceState serviceState)
        {
            LegacyHub.Clients.All.setServiceState(serviceState);
        }

        public void SendServiceStateToClient(string connectionId, UpdateServiceState serviceState)
        {
            LegacyHub.Clients.Client(connectionId).setServiceState(serviceState);
        }

        public void SendGusState(GusState gusState)
        {
            var legacyGusState = _mappingHelper.Map<GusState, Model.SignalR.Legacy.GusState>(gusState);
            LegacyHub.Clients.All.gusState(legacyGusState);
        }

        public void SendProductsAndUpdates(Model.ProductModels.LocalProductsAndUpdatesResults products)
        {
            var extension = _mappingHelper.Map<Model.ProductModels.LocalProductsAndUpdatesResults, Model.SignalR.Legacy.LocalProductsAndUpdatesResults>(products);
            LegacyHub.Clients.All.localProductsUpdatesRequested(extension);
        }

        public void SendProducts(Model.ProductModels.LocalProductsAndUpdatesResults products)
        {
            var extension = _mappingHelper.Map<Model.ProductModels.LocalProductsAndUpdatesResults, Model.SignalR.Legacy.LocalProductsAndUpdatesResults>(products);
            LegacyHub.Clients.All.products(extension);
        }

        public void OnConnected(LegacyHubConnectionContext context)
        {
            lock (_masterContextLock)
            {
                // Once a LegacyMaster holds the context, only another LegacyMaster can replace it,
                // and a slave arriving later leaves it unchanged. With no context or a slave
                // context, either a slave or a master is taken, so a slave never displaces a
                // master.
                if (MasterContext?.ConnectionType == SignalRConnectionType.LegacyMaster)
                {
                    if (context != null && context.ConnectionType == SignalRConnectionType.LegacyMaster)
                    {
                        MasterContext = context;
                    }
                }
                else
                {
                    if (context != null && context.ConnectionType == SignalRConnectionType.LegacySlave || (context != null && context.ConnectionType == SignalRConnectionType.LegacyMaster))
                    {
                        MasterContext = context;
                    }
                }
            }
            // Raised even when the context was not stored, including for a null context.
            OnConnectedEvent?.Invoke(this, context);
        }

        public void OnDisconnected(string connectionId)
        {
            lock (_masterContextLock)
            {
                // Compared case-insensitively; a disconnect from any other connection leaves the
                // context in place.
                if (MasterContext?.ConnectionId != null && MasterContext.ConnectionId.Equals(connectionId, StringComparison.InvariantCultureIgnoreCase))
                {
                    MasterContext = null;
                }
            }
        }
    }
}
