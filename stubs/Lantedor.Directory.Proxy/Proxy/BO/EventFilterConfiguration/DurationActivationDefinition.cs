// Stand-in for the host platform's activation of an event filter for a duration.
using Lantedor.Platform.EventFiltering;

namespace Lantedor.Directory.Proxy.BO.EventFilterConfiguration
{
    public class DurationActivationDefinition : ActivationDefinition
    {
        public DurationUnitSmall DurationUnit { get; set; }

        /// <summary>The number of <see cref="DurationUnit"/>.</summary>
        public int Duration { get; set; }
    }
}
