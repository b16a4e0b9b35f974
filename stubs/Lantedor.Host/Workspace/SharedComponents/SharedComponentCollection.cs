// Stand-in for the host workspace's shared-component registry (of the workspace or of one monitor).
using System.Collections.Generic;
using System.Linq;

namespace Lantedor.Workspace.SharedComponents
{
    public class SharedComponentCollection
    {
        private readonly List<ISharedComponent> m_components = new List<ISharedComponent>();

        public IList<ISharedComponent> Items => m_components.AsReadOnly();

        public void Register(ISharedComponent component)
        {
            if (!m_components.Contains(component))
            {
                m_components.Add(component);
            }
        }

        public void Unregister(ISharedComponent component)
        {
            m_components.Remove(component);
        }
    
        /// <summary>The components of that kind.</summary>
        public System.Collections.ObjectModel.ReadOnlyCollection<ISharedComponent> this[System.Guid type] => m_components.Where(component => component.Type == type).ToList().AsReadOnly();
    }
}
