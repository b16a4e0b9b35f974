/*
 * Declares a wrapper over legacy hub connections. It provides connect and disconnect calls, a
 * MasterContext, and sends of service state, Gus state, products, and products with updates.
 * Service state has a second send addressed to one connection id. OnConnected takes a
 * LegacyHubConnectionContext, the same type OnConnectedEvent carries.
 */
using System;
using TelroTo.Business.Model;
using TelroTo.Business.Model.ProductModels;
using TelroTo.Business.Model.SignalR;
using TelroTo.Common;

namespace TelroTo.Business.SignalR.Wrappers
{
    public interface ILegacyHubWrapper
    {
        event EventHandler<LegacyHubConnectionContext> OnConnectedEvent;
        LegacyHubConnectionContext MasterContext { get; }
        void SendServiceState(UpdateServiceState serviceState);
        void SendServiceStateToClient(string connectionId, UpdateServiceState serviceState);
        void SendGusState(GusState gusState);
        void SendProductsAndUpdates(LocalProductsAndUpdatesResults products);
        void SendProducts(LocalProductsAndUpdatesResults products);
        void OnConnected(LegacyHubConnectionContext context);
        void OnDisconnected(string connectionId);
    }
}
