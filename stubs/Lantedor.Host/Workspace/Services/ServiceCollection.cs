// Stand-in for the host workspace's service collection: the services the workspace offers, by interface.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Lantedor.Workspace.Services
{
    public class ServiceCollection
    {
        private readonly List<object> m_services = new List<object>();

        /// <summary>Adds a service; Get&lt;T&gt; finds it by any interface or base class it has.</summary>
        public void Register(object service)
        {
            if (service == null)
            {
                throw new ArgumentNullException(nameof(service));
            }
            lock (m_services)
            {
                if (!m_services.Contains(service))
                {
                    m_services.Add(service);
                }
            }
        }

        public void Unregister(object service)
        {
            lock (m_services)
            {
                m_services.Remove(service);
            }
        }

        /// <summary>The first registered service of that type, or null when the workspace has none.</summary>
        public T Get<T>() where T : class
        {
            lock (m_services)
            {
                return m_services.OfType<T>().FirstOrDefault();
            }
        }
    }
}
