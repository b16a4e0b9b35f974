// Stand-in for the host workspace's ContextualActionsService: it keeps what the modules register.
using System.Collections.Generic;
using Lantedor.Platform.Interfaces.ContextualActions;

namespace Lantedor.Workspace.Services
{
    public class ContextualActionsService : Lantedor.Platform.Interfaces.Services.IContextualActionsService
    {
        private readonly List<IContextualAction> m_actions = new List<IContextualAction>();

        /// <summary>What the modules registered and did not unregister yet.</summary>
        public IList<IContextualAction> Actions => m_actions.AsReadOnly();

        public void Register(IContextualAction item)
        {
            if (!m_actions.Contains(item))
            {
                m_actions.Add(item);
            }
        }

        public void Unregister(IContextualAction item)
        {
            m_actions.Remove(item);
        }

        private readonly List<IContextualActionGroup> m_groups = new List<IContextualActionGroup>();

        /// <summary>What the modules registered and did not unregister yet.</summary>
        public IList<IContextualActionGroup> Groups => m_groups.AsReadOnly();

        public void Register(IContextualActionGroup item)
        {
            if (!m_groups.Contains(item))
            {
                m_groups.Add(item);
            }
        }

        public void Unregister(IContextualActionGroup item)
        {
            m_groups.Remove(item);
        }
    }
}
