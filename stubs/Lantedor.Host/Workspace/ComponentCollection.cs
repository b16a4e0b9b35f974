// Stand-in for the host workspace's collection of registered components (builders, providers), by component kind.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Lantedor.Workspace
{
    public class ComponentCollection
    {
        private readonly Dictionary<Guid, List<object>> m_components = new Dictionary<Guid, List<object>>();

        /// <summary>The components registered under that kind (empty when none).</summary>
        public IEnumerable<object> this[Guid kind] => m_components.TryGetValue(kind, out var list) ? list.ToList() : new List<object>();

        public void Register(Guid kind, object component)
        {
            if (!m_components.TryGetValue(kind, out var list))
            {
                m_components[kind] = list = new List<object>();
            }
            list.Add(component);
        }

        /// <summary>The components of that kind that are of type T.</summary>
        public IEnumerable<T> Get<T>(Guid kind) => this[kind].OfType<T>();
    }
}
