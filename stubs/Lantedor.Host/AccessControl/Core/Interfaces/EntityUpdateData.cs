// Stand-in for the host platform's Lantedor.AccessControl.Core.Interfaces.EntityUpdateData (one change of one directory entity).
using System;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.AccessControl.Core.Interfaces
{
    public sealed class EntityUpdateData
    {
        public EntityUpdateData(Guid entityGuid, EntityType entityType, UpdateType updateType, ValidFlags validFlag)
        {
            EntityGuid = entityGuid;
            EntityType = entityType;
            UpdateType = updateType;
            ValidFlag = validFlag;
        }

        public Guid EntityGuid { get; }
        public EntityType EntityType { get; }
        public UpdateType UpdateType { get; }

        /// <summary>Which parts of the entity changed.</summary>
        public ValidFlags ValidFlag { get; }
    }
}
