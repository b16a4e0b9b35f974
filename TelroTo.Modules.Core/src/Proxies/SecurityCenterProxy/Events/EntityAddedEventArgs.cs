using System;
using TelroTo.Modules.Core.Proxies.SecurityCenterProxy.Models;

namespace TelroTo.Modules.Core.Proxies.SecurityCenterProxy.Events
{
    /// <summary>
    /// An entity was added to the Security Center directory.
    /// </summary>
    public class EntityAddedEventArgs : EventArgs
    {
        public EntityAddedEventArgs(EntityType entityType, Guid entityId)
        {
            EntityType = entityType;
            EntityId = entityId;
        }

        public EntityType EntityType { get; }
        public Guid EntityId { get; }
    }
}
