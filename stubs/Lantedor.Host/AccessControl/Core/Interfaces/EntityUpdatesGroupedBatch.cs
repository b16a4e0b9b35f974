// Stand-in for the host platform's Lantedor.AccessControl.Core.Interfaces.EntityUpdatesGroupedBatch
// (the entity changes the data model reports at once, grouped by entity type).
using System.Collections.Generic;
using System.Linq;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.AccessControl.Core.Interfaces
{
    public sealed class EntityUpdatesGroupedBatch
    {
        public EntityUpdatesGroupedBatch(IEnumerable<EntityUpdateData> updates)
        {
            Changes = updates.GroupBy(u => u.EntityType)
                .ToDictionary(g => g.Key, g => (IReadOnlyList<EntityUpdateData>)g.ToList());
        }

        public IReadOnlyDictionary<EntityType, IReadOnlyList<EntityUpdateData>> Changes { get; }
    }
}
