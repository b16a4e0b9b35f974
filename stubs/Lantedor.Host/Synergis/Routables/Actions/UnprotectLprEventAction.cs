// Stand-in for the host platform's action that lifts the protection of a licence-plate read or hit.
using System;

namespace Lantedor.Synergis.Routables.Actions
{
    public class UnprotectLprEventAction : RoutableAction
    {
        public Guid EventId { get; set; }

        /// <summary>When the read or hit was made (the unit finds it by id and time).</summary>
        public DateTime OriginalTimestamp { get; set; }

        /// <summary>Whether the event is a hit (else a read).</summary>
        public bool IsHit { get; set; }
    }
}
