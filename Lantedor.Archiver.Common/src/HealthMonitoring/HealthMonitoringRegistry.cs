/*
 * Wraps a health monitoring session opened for one agent, registering status providers with it and
 * forwarding policy application.
 */
using System;
using Lantedor.HealthMonitoring;
using Lantedor.HealthMonitoring.Providers;
using Lantedor.ServiceModel;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;

namespace Lantedor.Archiver.Common.HealthMonitoring
{
    public class HealthMonitoringRegistry : Disposable, IHealthMonitoringRegistry
    {
        private readonly HealthMonitoringSession m_session;

        public HealthMonitoringRegistry(Guid agentId)
        {
            m_session = HealthMonitoringSession.Open(agentId);
            // The session id is an agent id, not an entity id.
            m_session.SessionIdIsEntity = false;
        }

        public void Register(IHealthStatusProvider statusProvider)
        {
            Guard.ArgumentNotNull(statusProvider, "statusProvider");
            m_session.Register(statusProvider, 1);
            // Each provider is unregistered when this registry is disposed.
            AddDisposeAction(() => m_session?.Unregister(statusProvider));
        }

        public void ApplyPolicy(Guid sourceGuid, Guid currentServer, EventSourceType sourceType, IDatastoreProxy proxy, IServicePortal servicePortal, EventSourceInformation cacheCreationInfoOverride, string serviceDomainId)
        {
            // Passes every argument to the session unchanged.
            m_session.ApplyPolicy(sourceGuid, currentServer, sourceType, proxy, servicePortal, cacheCreationInfoOverride, serviceDomainId);
        }
    }
}
