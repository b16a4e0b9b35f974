// Stand-in for the SDK's entity type filter of an entity configuration query (types with their subtypes).
using System.Collections.Generic;

namespace Lantedor.Sdk.Queries
{
    public class EntityTypeFilter
    {
        private readonly Dictionary<EntityType, byte[]> m_types = new Dictionary<EntityType, byte[]>();

        public void Add(EntityType type, params byte[] subTypes) => m_types[type] = subTypes;

        public IEnumerable<EntityType> Types => m_types.Keys;
    }
}
