// Stand-in for the host platform's definition of an entity type.
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Synergis.Common
{
    public class EntityDefinition
    {
        public EntityDefinition(EntityType entityType, int nameResourceId)
        {
            EntityType = entityType;
            NameResourceID = nameResourceId;
        }

        public EntityType EntityType { get; }

        public int NameResourceID { get; }
    }
}
