using System;
using TelroTo.Modules.Core.Proxies.SecurityCenterProxy.Events;

namespace TelroTo.Modules.Core.Proxies.SecurityCenterProxy.Models
{
    /// <summary>
    /// A notification of the directory: an entity added (EntityType set) or an event (EventType set),
    /// numbered in the order the directory raised them.
    /// </summary>
    public class SecurityCenterEvent
    {
        public long Sequence { get; set; }
        public EntityType EntityType { get; set; }
        public EventType EventType { get; set; }
        public Guid EntityId { get; set; }
    }
}
