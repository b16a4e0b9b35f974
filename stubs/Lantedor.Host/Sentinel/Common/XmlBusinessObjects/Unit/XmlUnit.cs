// Stand-in for the host platform's unit XML business object.
using System;

namespace Lantedor.Sentinel.Common.XmlBusinessObjects.Unit
{
    public class XmlUnit
    {
        /// <summary>A zone linked to an event the unit raises: the unit's message id of the event, the zone and the zone event to raise.</summary>
        public class ZoneLinkingMapping
        {
            public string MessageId { get; set; }

            public Guid ZoneGuid { get; set; }

            public int EventId { get; set; }
        }
    }
}
