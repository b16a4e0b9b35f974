// Stand-in for the host's vehicle check-in event (a geographic event naming related entities).
using System;
using System.Collections.Generic;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Synergis.Routables.Events
{
    public class VehicleCheckInEvent : Event
    {
        public VehicleCheckInEvent(EventType type)
            : base(type)
        {
        }

        public override bool IsGeographic => true;

        public IList<Guid> RelatedEntities { get; } = new List<Guid>();
    }
}
