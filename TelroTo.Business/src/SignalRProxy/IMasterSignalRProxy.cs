using System;

namespace TelroTo.Business.SignalRProxy
{
    /// <summary>
    /// The slave's SignalR connection to the master update service's "Master" hub: the master
    /// pushes messages (configuration, updates to install, …) that the slave executes.
    /// </summary>
    public interface IMasterSignalRProxy : IDisposable
    {
        event EventHandler OnConnected;
        event EventHandler<ExecuteMessageEventArgs> ExecuteMessageEvent;

        void Start();
        void Stop();
        bool IsConnected();
    }
}
