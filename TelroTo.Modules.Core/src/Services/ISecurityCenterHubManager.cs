using System;
using TelroTo.Modules.Core.Proxies.SecurityCenterProxy.Events;

namespace TelroTo.Modules.Core.Services
{
    /// <summary>
    /// Follows the directory's notifications once connected.
    /// </summary>
    public interface ISecurityCenterHubManager : IDisposable
    {
        event EventHandler<EntityAddedEventArgs> EntityAdded;

        event EventHandler<EventReceivedEventArgs> EventReceived;

        /// <summary>Starts following the notifications raised from now on; a second call does nothing.</summary>
        void Connect();
    }
}
