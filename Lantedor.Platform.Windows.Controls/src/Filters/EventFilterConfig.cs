using System;
using System.Collections.Generic;
using Lantedor.Synergis.Common.Config;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Platform.Windows.Controls.Filters
{
    /// <summary>
    /// Class to define the configuration of the EventFilter
    /// </summary>
    public abstract class EventFilterConfig
    {
        /// <summary>
        /// Defines the exclusions in the Event Type filter.
        /// </summary>
        public virtual IList<EventTypeData> Exclusions => new List<EventTypeData>{ new EventTypeData(EventType.CommunicationFailure) };

        /// <summary>
        /// Gets the entity type with which we must filter the event.
        /// </summary>
        public virtual IList<EntityType> EntityTypes => null;

        /// <summary>
        /// Defines the role type with which we must filter the event.
        /// </summary>
        public virtual Guid RoleType => Guid.Empty;
    }
}
