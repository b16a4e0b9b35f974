// Stand-in for the host platform's entity update notification.
using System;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Synergis.Routables.Events
{
    public class EventUpdateData
    {
        public Guid EntityGuid { get; set; }

        public EntityType EntityType { get; set; }

        /// <summary>Which fields of the entity changed (a <c>ValidFlags</c> value).</summary>
        public long ValidFlag { get; set; }

        public bool IsFlagSet(ValidFlags flag) => ((ValidFlags)ValidFlag & flag) == flag;

        public bool IsAnyFlagSet(ValidFlags flags) => ((ValidFlags)ValidFlag & flags) != 0;

        public EventUpdateData()
        {
        }

        public EventUpdateData(Guid entityGuid, ValidFlags validFlag, EntityType entityType)
        {
            EntityGuid = entityGuid;
            ValidFlag = (long)validFlag;
            EntityType = entityType;
        }

        /// <summary>Updates are equal when they are about the same entity.</summary>
        public override bool Equals(object obj) => obj is EventUpdateData other && other.EntityGuid == EntityGuid;

        public override int GetHashCode() => EntityGuid.GetHashCode();
    }
}
