// Stand-in for the host platform's payload: one entity changed (under the operation it asks for, e.g. Device).
using System;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Synergis.Routables.Actions.OfflineSynchronizationInfo
{
    public class EntityChangedSynchronizationInfo : OfflineSynchronizationInfoBase
    {
        public EntityChangedSynchronizationInfo(OfflineSynchronizationOperationType type, Guid entityGuid) : base(type, SerializationId.None)
        { EntityGuid = entityGuid; }
        public Guid EntityGuid { get; }
        public override object Clone() => new EntityChangedSynchronizationInfo(Type, EntityGuid);
    }
}
