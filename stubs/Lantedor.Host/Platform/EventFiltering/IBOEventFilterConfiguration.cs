// Stand-in for the host platform's event filter configuration business object.
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;

namespace Lantedor.Platform.EventFiltering
{
    public interface IBOEventFilterConfiguration : IBOEntity
    {
        /// <summary>The place of the filter among the filters of its entity.</summary>
        int ConfigurationPosition { get; set; }

        EventFilterConfigurationType ConfigurationType { get; set; }

        /// <summary>The entity whose events are filtered.</summary>
        System.Guid AssociatedEntity { get; set; }

        bool IsEnabled { get; set; }

        /// <summary>Whether the filter is in force now (enabled and within its activation).</summary>
        bool IsCurrentlyActive { get; }

        EventFilterActivationType ActivationType { get; set; }

        /// <summary>When the filter starts (UTC), or null.</summary>
        System.DateTime? StartTime { get; }

        /// <summary>When the filter ends (UTC), or null when it does not end.</summary>
        System.DateTime? EndTime { get; }

        /// <summary>The event types the filter holds back.</summary>
        System.Collections.Generic.HashSet<Lantedor.Synergis.Common.Enumerations.EventType> FilteredEvents { get; set; }

        /// <summary>When the filter is in force, as its activation type says (specific times, a duration or a schedule's coverage).</summary>
        EventFilterActivationDefinition ActivationDefinition { get; set; }
    }
}
