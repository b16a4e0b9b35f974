// Stand-in for the host platform's action that drives an output (the recipient) with an output behaviour.
using System;

namespace Lantedor.Synergis.Routables.Actions
{
    public class TriggerOutputAction : RoutableAction
    {
        public Guid OutputBehavior { get; set; }
    }
}
