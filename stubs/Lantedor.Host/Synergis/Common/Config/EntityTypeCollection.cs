// Stand-in for the host's Lantedor.Synergis.Common.Config.EntityTypeCollection: a set of entity types that code builds and edits.
using System.Collections.Generic;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Synergis.Common.Config
{
    public class EntityTypeCollection : EntityTypeCollectionData
    {
        public EntityTypeCollection()
        {
        }

        public EntityTypeCollection(IEnumerable<EntityType> types)
            : base(types)
        {
        }

        public EntityTypeCollection(IEntityTypeCollection other)
            : base(other)
        {
        }
    }
}
