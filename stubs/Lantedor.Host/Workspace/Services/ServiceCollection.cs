// Stand-in for the host workspace's service registry: keeps the services registered, by the type they are asked by.
using System;
using System.Collections.Generic;

namespace Lantedor.Workspace.Services
{
    public class ServiceCollection
    {
        private readonly Dictionary<Type, object> _services = new Dictionary<Type, object>();

        public void Register<T>(T service) where T : class => _services[typeof(T)] = service;

        /// <summary>The service registered as T, or null.</summary>
        public T Get<T>() where T : class => _services.TryGetValue(typeof(T), out var service) ? (T)service : null;
    }
}
