// Stand-in for the host workspace's SystemStatusService: it keeps what the modules register.
using System;
using System.Collections.Generic;

namespace Lantedor.Workspace.Services
{
    public class SystemStatusService : Lantedor.Synergis.Common.Interfaces.SystemStatus.ISystemStatusService
    {
        private readonly List<Type> m_providers = new List<Type>();

        /// <summary>What the modules registered and did not unregister yet.</summary>
        public IList<Type> Providers => m_providers.AsReadOnly();

        public void RegisterProvider(Type item)
        {
            if (!m_providers.Contains(item))
            {
                m_providers.Add(item);
            }
        }

        public void UnregisterProvider(Type item)
        {
            m_providers.Remove(item);
        }
    }
}
