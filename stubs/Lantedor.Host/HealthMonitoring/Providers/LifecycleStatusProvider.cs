// Stand-in for the host platform's life cycle health provider of an application: it records its start and end.
using System;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.HealthMonitoring.Providers
{
    public class LifecycleStatusProvider : IHealthStatusProvider
    {
        public LifecycleStatusProvider(Guid applicationGuid, ApplicationType applicationType)
        {
            ApplicationGuid = applicationGuid;
            ApplicationType = applicationType;
        }

        public Guid ApplicationGuid { get; }

        public ApplicationType ApplicationType { get; }

        /// <summary>Whether the end of the application was signalled.</summary>
        public bool HasEnded { get; private set; }

        public void InvokeEnd()
        {
            HasEnded = true;
        }
    }
}
