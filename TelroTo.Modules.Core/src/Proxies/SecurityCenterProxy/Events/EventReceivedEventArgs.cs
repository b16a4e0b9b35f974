using System;

namespace TelroTo.Modules.Core.Proxies.SecurityCenterProxy.Events
{
    /// <summary>
    /// The Security Center directory raised an event about an entity.
    /// </summary>
    public class EventReceivedEventArgs : EventArgs
    {
        public EventReceivedEventArgs(EventType eventType, Guid entityId)
        {
            EventType = eventType;
            EntityId = entityId;
        }

        public EventType EventType { get; }
        public Guid EntityId { get; }
    }
}
