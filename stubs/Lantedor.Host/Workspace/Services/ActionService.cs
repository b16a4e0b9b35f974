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
    }
}
