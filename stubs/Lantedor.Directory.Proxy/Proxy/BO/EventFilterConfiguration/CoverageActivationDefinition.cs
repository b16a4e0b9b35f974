// Stand-in for the host platform's activation of an event filter by a schedule.
using System;

namespace Lantedor.Directory.Proxy.BO.EventFilterConfiguration
{
    public class CoverageActivationDefinition : ActivationDefinition
    {
        /// <summary>The schedule entity the filter follows.</summary>
        public Guid Coverage { get; set; }
    }
}
