// Stand-in for the host workspace's ActionService: it keeps what the modules register.
using System;
using System.Collections.Generic;
using Lantedor.Sentinel.Common.Interfaces.Services;

namespace Lantedor.Workspace.Services
{
    public class ActionService : Lantedor.Sentinel.Common.Interfaces.Services.IActionService
    {
        private readonly List<IActionHandler> m_actionHandlers = new List<IActionHandler>();

        /// <summary>What the modules registered and did not unregister yet.</summary>
        public IList<IActionHandler> ActionHandlers => m_actionHandlers.AsReadOnly();

        public void RegisterActionHandler(IActionHandler item)
        {
            if (!m_actionHandlers.Contains(item))
            {
                m_actionHandlers.Add(item);
            }
        }

        public void UnregisterActionHandler(IActionHandler item)
        {
            m_actionHandlers.Remove(item);
        }

        private readonly List<Type> m_actionConfigCtls = new List<Type>();

        /// <summary>What the modules registered and did not unregister yet.</summary>
        public IList<Type> ActionConfigCtls => m_actionConfigCtls.AsReadOnly();

        public void RegisterActionConfigCtl(Type item)
        {
            if (!m_actionConfigCtls.Contains(item))
            {
                m_actionConfigCtls.Add(item);
            }
        }

        public void UnregisterActionConfigCtl(Type item)
        {
            m_actionConfigCtls.Remove(item);
        }

        private readonly List<Type> m_conditionalTriggerCtls = new List<Type>();

        /// <summary>What the modules registered and did not unregister yet.</summary>
        public IList<Type> ConditionalTriggerCtls => m_conditionalTriggerCtls.AsReadOnly();

        public void RegisterConditionalTriggerCtl(Type item)
        {
            if (!m_conditionalTriggerCtls.Contains(item))
            {
                m_conditionalTriggerCtls.Add(item);
            }
        }

        public void UnregisterConditionalTriggerCtl(Type item)
        {
            m_conditionalTriggerCtls.Remove(item);
        }

        private readonly List<Lantedor.Synergis.Routables.Actions.RoutableAction> m_launchedActions = new List<Lantedor.Synergis.Routables.Actions.RoutableAction>();

        /// <summary>The actions launched for the user; there is no directory here to send them to.</summary>
        public IList<Lantedor.Synergis.Routables.Actions.RoutableAction> LaunchedActions => m_launchedActions.AsReadOnly();

        /// <summary>Whether an action can be sent: never, with no directory behind the stand-in.</summary>
        public bool CanExecute(Lantedor.Synergis.Routables.Actions.RoutableAction action) => false;

        public void LaunchActionWithNotification(Lantedor.Synergis.Routables.Actions.RoutableAction action, string message)
        {
            m_launchedActions.Add(action);
        }

        /// <summary>One descriptor per action type a registered handler sends; no use is excluded (None lists nothing).</summary>
        public IEnumerable<Lantedor.Sentinel.Common.Interfaces.Services.IActionTypeDescriptor> GetActionTypes(Lantedor.Synergis.Common.Enumerations.ActionUsage actionUsage)
        {
            var types = new List<Lantedor.Sentinel.Common.Interfaces.Services.IActionTypeDescriptor>();
            if (actionUsage == Lantedor.Synergis.Common.Enumerations.ActionUsage.None)
            {
                return types;
            }
            foreach (var handler in m_actionHandlers)
            {
                if (!types.Exists(t => t.ActionType == handler.ActionType))
                {
                    types.Add(new ActionTypeDescriptor(handler.ActionType));
                }
            }
            return types;
        }

        /// <summary>Keeps the action among the ones launched; there is no directory here to send it to.</summary>
        public void LaunchAction(Lantedor.Synergis.Routables.Actions.RoutableAction action)
        {
            m_launchedActions.Add(action);
        }
    
        /// <summary>No editor: the registered editor types name no action type here to match against.</summary>
        public Lantedor.Synergis.Common.Interfaces.Actions.IActionConfigCtl CreateControl(Lantedor.Sentinel.Common.Interfaces.Services.IActionTypeDescriptor actionType, Lantedor.Synergis.Common.Enumerations.ActionUsage actionUsage) => null;

        /// <summary>Sends the actions for the user, in order.</summary>
        public void LaunchActions(System.Collections.Generic.IEnumerable<Lantedor.Synergis.Routables.Actions.RoutableAction> actions)
        {
            foreach (var action in actions)
            {
                LaunchAction(action);
            }
        }
    }
}
