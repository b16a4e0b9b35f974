// Stand-in for the host platform's action that deletes a licence-plate hit on the unit that holds it.
using System;

namespace Lantedor.Synergis.Routables.Actions
{
    public class DeleteLprHitAction : RoutableAction
    {
        public Guid HitId { get; set; }

        /// <summary>When the hit was raised (the unit finds it by id and time).</summary>
        public DateTime OriginalTimestamp { get; set; }
    }
}
