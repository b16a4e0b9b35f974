// Stand-in for the host platform's entity update notification.
using System;

namespace Lantedor.Synergis.Routables.Events
{
    public class EventUpdateData
    {
        public Guid EntityGuid { get; set; }

        /// <summary>Which fields of the entity changed (a <c>ValidFlags</c> value).</summary>
        public long ValidFlag { get; set; }
    }
}
