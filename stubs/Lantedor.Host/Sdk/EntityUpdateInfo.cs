// Stand-in for the SDK's description of one changed entity.
using System;

namespace Lantedor.Sdk
{
    public class EntityUpdateInfo
    {
        public EntityUpdateInfo(Guid entityGuid, EntityType entityType)
        {
            EntityGuid = entityGuid;
            EntityType = entityType;
        }

        public Guid EntityGuid { get; }
        public EntityType EntityType { get; }
    }
}
