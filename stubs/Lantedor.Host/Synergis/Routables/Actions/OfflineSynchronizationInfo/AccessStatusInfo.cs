// Stand-in for the host platform's payload: the access status of one entity (a cardholder or a credential) changed.
using System;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Synergis.Routables.Actions.OfflineSynchronizationInfo
{
    public class AccessStatusInfo : OfflineSynchronizationInfoBase
    {
        public AccessStatusInfo(Guid entityGuid, EntityType entityType) : base(OfflineSynchronizationOperationType.AccessStatusModified, SerializationId.None)
        { EntityGuid = entityGuid; EntityType = entityType; }
        public Guid EntityGuid { get; }
        public EntityType EntityType { get; }
        public override object Clone() => new AccessStatusInfo(EntityGuid, EntityType);
    }
}
