// Stand-in for the host workspace's EntityBrowserService: it keeps the entity browser item types the modules register, by entity type.
using System;
using System.Collections.Generic;
using System.Linq;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.Services;

namespace Lantedor.Workspace.Services
{
    public class EntityBrowserService : IEntityBrowserService
    {
        private readonly List<KeyValuePair<EntityType, Type>> m_items = new List<KeyValuePair<EntityType, Type>>();

        /// <summary>The item types registered for an entity type.</summary>
        public IList<Type> GetItems(EntityType entityType) => m_items.Where(i => i.Key == entityType).Select(i => i.Value).ToList();

        public void RegisterItem(EntityType entityType, Type itemType)
        {
            var item = new KeyValuePair<EntityType, Type>(entityType, itemType);
            if (!m_items.Contains(item))
            {
                m_items.Add(item);
            }
        }

        public void UnregisterItem(Type itemType)
        {
            m_items.RemoveAll(i => i.Value == itemType);
        }

        /// <summary>The item type registered last for an entity type (null when none is).</summary>
        public Type GetItemType(EntityType entityType) => m_items.LastOrDefault(i => i.Key == entityType).Value;
    }
}
