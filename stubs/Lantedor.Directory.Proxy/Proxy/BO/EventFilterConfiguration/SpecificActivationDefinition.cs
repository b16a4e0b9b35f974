// Stand-in for the host platform's activation of an event filter from a start time to an optional end time.
using System;

namespace Lantedor.Directory.Proxy.BO.EventFilterConfiguration
{
    public class SpecificActivationDefinition : ActivationDefinition
    {
        public DateTime? StartTime { get; set; }

        /// <summary>Null when the filter stays active once started.</summary>
        public DateTime? EndTime { get; set; }
    }
}
