// Stand-in for the host workspace's EventService: it keeps what the modules register.
using System.Collections.Generic;
using Lantedor.Sentinel.Common.Interfaces.Services;

namespace Lantedor.Workspace.Services
{
    public class EventService : Lantedor.Sentinel.Common.Interfaces.Services.IEventService
    {
        private readonly List<IEventServiceExtender> m_extenders = new List<IEventServiceExtender>();

        /// <summary>What the modules registered and did not unregister yet.</summary>
        public IList<IEventServiceExtender> Extenders => m_extenders.AsReadOnly();

        public void RegisterEventExtender(IEventServiceExtender item)
        {
            if (!m_extenders.Contains(item))
            {
                m_extenders.Add(item);
            }
        }

        public void UnregisterEventExtender(IEventServiceExtender item)
        {
            m_extenders.Remove(item);
        }
    }
}
