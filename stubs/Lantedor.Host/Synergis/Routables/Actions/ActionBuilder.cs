// Stand-in for the host platform's action factory: an action object of the given type. Custom action types are
// handled by the client unless registered as server-handled.
using System;
using System.Collections.Generic;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Synergis.Routables.Actions
{
    public static class ActionBuilder
    {
        private static readonly HashSet<Guid> s_serverHandled = new HashSet<Guid>();

        public static RoutableAction Build(ActionType actionType)
        {
            return actionType == ActionType.CustomAction ? new CustomAction() : new RoutableAction { ActionType = actionType };
        }

        public static void RegisterServerHandled(Guid customActionType)
        {
            lock (s_serverHandled) s_serverHandled.Add(customActionType);
        }

        public static bool HandleByServer(Guid customActionType)
        {
            lock (s_serverHandled) return s_serverHandled.Contains(customActionType);
        }
    }
}
