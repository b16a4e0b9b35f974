// Stand-in for the host's lists of the events entities report, from the EventBuilder stand-in's table plus the
// custom events (negative numbers) the system configuration defines for the entity types. The stand-in knows no
// indirect sources (an indirect source reports what its type reports) and no events reported by role types.
using System;
using System.Collections.Generic;
using System.Linq;
using Lantedor.Sentinel.DSProxy.Helpers;
using Lantedor.Synergis.Common.Config;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;

namespace Lantedor.Synergis.Common
{
    public static class ReportedEventsExtensions
    {
        public static List<EventTypeData> GetEntityReportedEvents(this IDatastoreProxy proxy, IEnumerable<EntityType> entityTypes)
        {
            var events = new List<EventTypeData>();
            foreach (var entityType in entityTypes)
            {
                TEntityHelper.GetEntityTypeEvents(entityType, ref events);
                var customEvents = proxy.EntityManager.SystemConfiguration?.CustomEvents ?? (IList<Interfaces.DatastoreProxy.Entities.ICustomEvent>)new Interfaces.DatastoreProxy.Entities.ICustomEvent[0];
                foreach (var customEvent in customEvents.Where(c => c.SupportedEntityType == entityType))
                {
                    var data = new EventTypeData(customEvent.EventID);
                    if (!events.Contains(data))
                    {
                        events.Add(data);
                    }
                }
            }
            return events;
        }

        public static List<EventTypeData> GetIndirectSourceEvents(this IDatastoreProxy proxy, IEnumerable<EntityType> entityTypes) => GetEntityReportedEvents(proxy, entityTypes);

        public static List<EventTypeData> GetRoleReportedEvents(this IDatastoreProxy proxy, Guid roleType) => new List<EventTypeData>();
    }
}
