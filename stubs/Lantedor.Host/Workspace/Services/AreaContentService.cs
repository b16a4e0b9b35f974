// Stand-in for the host workspace's AreaContentService: it keeps what the modules register.
using System.Collections.Generic;
using Lantedor.Synergis.Common.Interfaces.Area;

namespace Lantedor.Workspace.Services
{
    public class AreaContentService : Lantedor.Synergis.Common.Interfaces.Area.IAreaContentService
    {
        private readonly List<IAreaContentCommandHandler> m_commandHandlers = new List<IAreaContentCommandHandler>();

        /// <summary>What the modules registered and did not unregister yet.</summary>
        public IList<IAreaContentCommandHandler> CommandHandlers => m_commandHandlers.AsReadOnly();

        public void RegisterCommandHandler(IAreaContentCommandHandler item)
        {
            if (!m_commandHandlers.Contains(item))
            {
                m_commandHandlers.Add(item);
            }
        }

        public void UnregisterCommandHandler(IAreaContentCommandHandler item)
        {
            m_commandHandlers.Remove(item);
        }
    }
}
