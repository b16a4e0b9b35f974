// Stand-in for the host platform's unit XML business object.
using System;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;

namespace Lantedor.Sentinel.Common.XmlBusinessObjects.Unit
{
    public class XmlUnit
    {
        /// <summary>A zone linked to an event the unit raises: the unit's message id of the event, the zone and the zone event to raise.</summary>
        public class ZoneLinkingMapping : IZoneLinkingMapping
        {
            public ZoneLinkingMapping()
            {
            }

            /// <param name="isStateEvent">Whether the event is one of the zone's states (normal, active, trouble) rather than an arming event.</param>
            public ZoneLinkingMapping(Guid zoneGuid, int eventId, string messageId, bool isStateEvent = false)
            {
                ZoneGuid = zoneGuid;
                EventId = eventId;
                MessageId = messageId;
                IsStateEvent = isStateEvent;
            }

            public string MessageId { get; set; }

            public Guid ZoneGuid { get; set; }

            public int EventId { get; set; }

            public bool IsStateEvent { get; set; }
        }
    }
}
