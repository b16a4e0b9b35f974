// Stand-in for the host platform's event that triggers an action: its kind and the entity it comes from.
using System;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Synergis.Routables.Actions
{
    public class SourceEvent
    {
        public EventType Type { get; set; }
        public Guid SourceEntity { get; set; }
        public override string ToString() => Type + "@" + SourceEntity;
    }
}
