// Stand-in for the host platform's list of the events an event filter may filter out.
using System;
using System.Collections.Generic;
using System.Linq;
using Lantedor.Synergis.Common.Config;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Platform.EventFiltering
{
    public static class EventFilterAllowListProvider
    {
        /// <summary>Every built-in event type except the excluded ones.</summary>
        public static IEnumerable<EventTypeData> GetAllFilterableEvents(IList<EventTypeData> exclusions)
        {
            return Enum.GetValues(typeof(EventType)).Cast<EventType>().Distinct()
                .Select(eventType => new EventTypeData(eventType))
                .Where(data => exclusions == null || !exclusions.Contains(data))
                .ToList();
        }
    }
}
