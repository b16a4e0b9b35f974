// Stand-in for the host workspace's action service (action handlers and action editors; sends actions for the user).
using System;
using Lantedor.Synergis.Routables.Actions;
using Lantedor.Workspace;
using Lantedor.Workspace.Services;

namespace Lantedor.Sentinel.Common.Interfaces.Services
{
    public interface IActionService : IService
    {
        void RegisterActionHandler(IActionHandler handler);

        void UnregisterActionHandler(IActionHandler handler);

        void RegisterActionConfigCtl(Type control);

        void UnregisterActionConfigCtl(Type control);

        void RegisterConditionalTriggerCtl(Type control);

        void UnregisterConditionalTriggerCtl(Type control);

        bool CanExecute(RoutableAction action);

        /// <summary>Sends the action and shows the message as a notification.</summary>
        void LaunchActionWithNotification(RoutableAction action, string message);

        /// <summary>The action types that can be chosen for that use.</summary>
        System.Collections.Generic.IEnumerable<IActionTypeDescriptor> GetActionTypes(Lantedor.Synergis.Common.Enumerations.ActionUsage actionUsage);

        /// <summary>Sends the action for the user.</summary>
        void LaunchAction(RoutableAction action);
    
        /// <summary>Creates the editor of that action type for that use; null when the type has none.</summary>
        Lantedor.Synergis.Common.Interfaces.Actions.IActionConfigCtl CreateControl(IActionTypeDescriptor actionType, Lantedor.Synergis.Common.Enumerations.ActionUsage actionUsage);

        /// <summary>Sends the actions for the user, in order.</summary>
        void LaunchActions(System.Collections.Generic.IEnumerable<RoutableAction> actions);
    }
}
