// Stand-in for the host platform's action factory (builds an empty action of a kind).
using System;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Synergis.Routables.Actions
{
    public static class ActionBuilder
    {
        /// <summary>A new action of that kind, with no recipient.</summary>
        public static RoutableAction Build(ActionType actionType) => new RoutableAction { ActionType = actionType };

        /// <summary>A new custom action of that custom type.</summary>
        public static RoutableAction BuildCustomAction(Guid customActionType) => new CustomAction { ActionType = ActionType.Custom, CustomActionType = customActionType };
    }
}
