// Stand-in for the host platform's client that receives a server's remote log entries through its service portal (Lantedor.ServiceModel.Diagnostics.GNetClient).
namespace Lantedor.ServiceModel.Diagnostics
{
    public class GNetClient : System.IDisposable
    {
        private readonly ServicePortal m_portal;
    
        public GNetClient(ServicePortal portal)
        {
            m_portal = portal ?? throw new System.ArgumentNullException(nameof(portal));
        }

        private readonly System.Collections.Generic.List<string> m_serviceHosts = new System.Collections.Generic.List<string>();

        private readonly System.Collections.Generic.Dictionary<string, Lantedor.Diagnostics.Logging.Core.LogSeverity> m_subscriptions = new System.Collections.Generic.Dictionary<string, Lantedor.Diagnostics.Logging.Core.LogSeverity>();

        /// <summary>Raised for each entry a subscribed logger of a service host sends.</summary>
        public event System.EventHandler<RemoteLogReceivedEventArgs> LogReceived;

        public void AddServiceHost(string location)
        {
            if (!m_serviceHosts.Contains(location)) m_serviceHosts.Add(location);
        }

        public void RemoveServiceHost(string location)
        {
            m_serviceHosts.Remove(location);
        }

        /// <summary>Receives the entries of those severities of that logger (added to the ones already asked for).</summary>
        public void SubscribeLogger(Lantedor.Diagnostics.Logging.Core.LogSeverity severity, string loggerName)
        {
            m_subscriptions.TryGetValue(loggerName, out var current);
            m_subscriptions[loggerName] = current | severity;
        }

        /// <summary>Stops receiving the entries of those severities of that logger.</summary>
        public void UnsubscribeLogger(Lantedor.Diagnostics.Logging.Core.LogSeverity severity, string loggerName)
        {
            if (m_subscriptions.TryGetValue(loggerName, out var current))
            {
                var remaining = current & ~severity;
                if (remaining == 0) m_subscriptions.Remove(loggerName);
                else m_subscriptions[loggerName] = remaining;
            }
        }

        /// <summary>Calls a debug method of a logger on the service hosts. No service host runs behind this stand-in.</summary>
        public string InvokeDebugMethod(string loggerName, string methodName, object[] parameters)
        {
            if (m_serviceHosts.Count == 0)
                throw new System.InvalidOperationException("No service host was added.");
            throw new ServiceNotFoundException("No service host can be reached at " + string.Join(", ", m_serviceHosts) + ".");
        }

        public void Dispose()
        {
            m_serviceHosts.Clear();
            m_subscriptions.Clear();
            LogReceived = null;
        }
    }
}
