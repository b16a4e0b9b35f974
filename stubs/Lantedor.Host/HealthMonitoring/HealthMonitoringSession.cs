// Stand-in for the host platform's health monitoring session, which publishes the health events of the
// registered providers to the health monitor role. Here it keeps the providers registered with it (with their
// registration count) and the policy last applied; there is no health monitor to publish to.
using System;
using System.Collections.Generic;
using Lantedor.HealthMonitoring.Providers;
using Lantedor.ServiceModel;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;

namespace Lantedor.HealthMonitoring
{
    public class HealthMonitoringSession
    {
        private readonly Dictionary<IHealthStatusProvider, int> m_providers = new Dictionary<IHealthStatusProvider, int>();

        private HealthMonitoringSession(Guid sessionId)
        {
            SessionId = sessionId;
        }

        public Guid SessionId { get; }

        /// <summary>Whether the session id names an entity (otherwise it names an agent).</summary>
        public bool SessionIdIsEntity { get; set; }

        /// <summary>The source whose policy was last applied, or Guid.Empty.</summary>
        public Guid PolicySource { get; private set; }

        /// <summary>The process's own session (an empty session id until an agent names one).</summary>
        public static HealthMonitoringSession SingleInstance { get; } = new HealthMonitoringSession(Guid.Empty);

        /// <summary>Whether the session was closed.</summary>
        public bool IsClosed { get; private set; }

        /// <summary>Closes the session: its providers are unregistered.</summary>
        public void Close()
        {
            lock (m_providers)
            {
                m_providers.Clear();
            }
            IsClosed = true;
        }

        public static HealthMonitoringSession Open(Guid sessionId)
        {
            return new HealthMonitoringSession(sessionId);
        }

        /// <summary>Registers <paramref name="provider"/> <paramref name="count"/> more times.</summary>
        public void Register(IHealthStatusProvider provider, int count)
        {
            if (provider == null)
                throw new ArgumentNullException(nameof(provider));
            lock (m_providers)
            {
                m_providers.TryGetValue(provider, out int current);
                m_providers[provider] = current + count;
            }
        }

        /// <summary>Takes back one registration of <paramref name="provider"/>.</summary>
        public void Unregister(IHealthStatusProvider provider)
        {
            lock (m_providers)
            {
                if (provider == null || !m_providers.TryGetValue(provider, out int current))
                    return;
                if (current <= 1)
                    m_providers.Remove(provider);
                else
                    m_providers[provider] = current - 1;
            }
        }

        public bool IsRegistered(IHealthStatusProvider provider)
        {
            lock (m_providers)
                return m_providers.ContainsKey(provider);
        }

        public void ApplyPolicy(Guid sourceGuid, Guid currentServer, EventSourceType sourceType, IDatastoreProxy proxy, IServicePortal servicePortal, EventSourceInformation cacheCreationInfoOverride, string serviceDomainId)
        {
            PolicySource = sourceGuid;
        }
    }
}
