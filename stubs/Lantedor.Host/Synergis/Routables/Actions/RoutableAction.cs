// Stand-in for the host platform's action sent to an entity (the recipient) when an event happens.
using System;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Synergis.Routables.Actions
{
    public class RoutableAction
    {
        public ActionType ActionType { get; set; }
        public Guid Recipient { get; set; }
        public Guid Schedule { get; set; }
        public SourceEvent SourceEvent { get; set; }
        public override string ToString() => ActionType + " -> " + Recipient;
    }
}
