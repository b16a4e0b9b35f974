// Stand-in for the host's entity helpers: the events an entity type sources, from the EventBuilder stand-in's table.
using System.Collections.Generic;
using Lantedor.Synergis.Common.Config;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Routables.Events;

namespace Lantedor.Sentinel.DSProxy.Helpers
{
    public static class TEntityHelper
    {
        /// <summary>Adds to the list (once each) the event types an entity of the type sources.</summary>
        public static void GetEntityTypeEvents(EntityType entityType, ref List<EventTypeData> events)
        {
            foreach (var type in EventBuilder.GetEventsOf(entityType))
            {
                var data = new EventTypeData(type);
                if (!events.Contains(data))
                {
                    events.Add(data);
                }
            }
        }
    }
}
