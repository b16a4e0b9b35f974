// Stand-in for the host's custom action (an action of a type a plug-in defines, named by a Guid).
using System;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Synergis.Routables.Actions
{
    public class CustomAction : RoutableAction
    {
        public CustomAction(Guid customActionType, string name)
        {
            ActionType = ActionType.CustomAction;
            CustomActionType = customActionType;
            Name = name;
        }

        public Guid CustomActionType { get; }

        public string Name { get; }
    }
}
