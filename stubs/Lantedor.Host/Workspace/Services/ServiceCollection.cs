// Stand-in for the host workspace's service registry: it keeps the services registered with it, by type.
using System;
using System.Collections.Generic;

namespace Lantedor.Workspace.Services
{
    public class ServiceCollection
    {
        private readonly Dictionary<Type, object> m_services = new Dictionary<Type, object>();

        /// <summary>Registers a service under its contract type (replacing an earlier one).</summary>
        public void Register<T>(T service) where T : class
        {
            m_services[typeof(T)] = service;
        }

        /// <summary>The service registered under that contract type, or null.</summary>
        public T Get<T>() where T : class
        {
            return m_services.TryGetValue(typeof(T), out object service) ? (T)service : null;
        }
    }
}
