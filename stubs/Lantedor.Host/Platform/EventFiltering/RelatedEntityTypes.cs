// Stand-in for the host platform's table of the entity types whose events an entity's event filter also covers.
// No relation is known here: every type has none.
using System.Collections.Generic;
using System.Linq;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Platform.EventFiltering
{
    public static class RelatedEntityTypes
    {
        private static readonly Dictionary<EntityType, EntityType[]> s_related = new Dictionary<EntityType, EntityType[]>();

        /// <summary>The types related to <paramref name="entityType"/>; empty when none.</summary>
        public static IEnumerable<EntityType> Get(EntityType entityType) => s_related.TryGetValue(entityType, out var types) ? types : Enumerable.Empty<EntityType>();
    }
}
