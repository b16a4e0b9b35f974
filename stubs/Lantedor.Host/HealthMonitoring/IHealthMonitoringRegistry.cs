// Stand-in for the host platform's health monitoring registry contract: providers are registered with it and
// the health policy of an event source is applied through it.
using System;
using Lantedor.HealthMonitoring.Providers;
using Lantedor.ServiceModel;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;

namespace Lantedor.HealthMonitoring
{
    public interface IHealthMonitoringRegistry : IDisposable
    {
        void Register(IHealthStatusProvider statusProvider);

        void ApplyPolicy(Guid sourceGuid, Guid currentServer, EventSourceType sourceType, IDatastoreProxy proxy, IServicePortal servicePortal, EventSourceInformation cacheCreationInfoOverride, string serviceDomainId);
    }
}
