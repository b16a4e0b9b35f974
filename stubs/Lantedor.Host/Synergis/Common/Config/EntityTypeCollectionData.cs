// Stand-in for the host platform's Lantedor.Synergis.Common.Config.EntityTypeCollectionData.
using System.Collections.Generic;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Synergis.Common.Config
{
    public class EntityTypeCollectionData : List<EntityType>, IEntityTypeCollectionData
    {
        public EntityTypeCollectionData()
        {
        }

        public EntityTypeCollectionData(params EntityType[] entityTypes) : base(entityTypes ?? new EntityType[0])
        {
        }

        public EntityTypeCollectionData(IEnumerable<EntityType> entityTypes) : base(entityTypes)
        {
        }
    }
}
