// Stand-in for the host platform's custom action (an action of a type the system defines).
using System;

namespace Lantedor.Synergis.Routables.Actions
{
    public class CustomAction : RoutableAction
    {
        public Guid CustomActionType { get; set; }
    }
}
