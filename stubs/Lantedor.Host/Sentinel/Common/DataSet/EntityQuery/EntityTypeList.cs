// Stand-in for the host platform's entity types of a query, each with the sub-types (e.g. role kinds) it is limited to.
using System.Collections.Generic;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Sentinel.Common.DataSet.EntityQuery
{
    public class EntityTypeList : List<EntityType>
    {
        /// <summary>The sub-types a type is limited to (no entry: all of its entities).</summary>
        public Dictionary<EntityType, List<byte>> SubTypes { get; } = new Dictionary<EntityType, List<byte>>();

        /// <summary>Asks for entities of that type of those sub-types (added to the sub-types already asked for it).</summary>
        public void Add(EntityType entityType, params byte[] subTypes)
        {
            if (!Contains(entityType))
            {
                base.Add(entityType);
            }
            if (subTypes != null && subTypes.Length > 0)
            {
                if (!SubTypes.TryGetValue(entityType, out var list))
                {
                    SubTypes[entityType] = list = new List<byte>();
                }
                foreach (var subType in subTypes)
                {
                    if (!list.Contains(subType)) list.Add(subType);
                }
            }
        }

        /// <summary>Asks for all the entities of that type again (its sub-type limit is dropped).</summary>
        public void ClearSubtypes(EntityType entityType)
        {
            SubTypes.Remove(entityType);
        }

        /// <summary>Whether the type is asked for with all its entities (no sub-type limit).</summary>
        public bool ContainsAll(EntityType entityType)
        {
            return Contains(entityType) && !SubTypes.ContainsKey(entityType);
        }
    }
}
