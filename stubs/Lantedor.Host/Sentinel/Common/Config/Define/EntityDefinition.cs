// Stand-in for the host's definition of an entity type.
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Sentinel.Common.Config.Define
{
    public class EntityDefinition
    {
        public EntityDefinition(EntityType entityType, int nameResourceId, bool isDisplayed)
        {
            EntityType = entityType;
            NameResourceID = nameResourceId;
            IsDisplayed = isDisplayed;
        }

        public EntityType EntityType { get; }
        public int NameResourceID { get; }
        public bool IsDisplayed { get; }
    }
}
