// Stand-in for the host workspace's EventService: it keeps what the modules register.
using System.Collections.Generic;
using Lantedor.Sentinel.Common.Interfaces.Services;

namespace Lantedor.Workspace.Services
{
    public class EventService : Lantedor.Sentinel.Common.Interfaces.Services.IEventService
    {
        private readonly List<IEventServiceExtender> m_extenders = new List<IEventServiceExtender>();

        /// <summary>What the modules registered and did not unregister yet.</summary>
        public IList<IEventServiceExtender> Extenders => m_extenders.AsReadOnly();

        public void RegisterEventExtender(IEventServiceExtender item)
        {
            if (!m_extenders.Contains(item))
            {
                m_extenders.Add(item);
            }
        }

        public void UnregisterEventExtender(IEventServiceExtender item)
        {
            m_extenders.Remove(item);
        }

        public event System.EventHandler<EventMonitoredEventArgs> EventMonitored;

        public event System.EventHandler<EventReceivedEventArgs> EventReceived;

        /// <summary>An event can be shown in a tile when it carries fields.</summary>
        public bool CanBeDisplayedInTile(Lantedor.Synergis.Common.Interfaces.Fields.FieldsCollection fields)
        {
            return fields != null && fields.Count > 0;
        }

        /// <summary>Offers the event to the listeners; true when one of them asked to monitor it.</summary>
        public bool OnEventMonitored(EventBox @event)
        {
            var args = new EventMonitoredEventArgs(@event);
            EventMonitored?.Invoke(this, args);
            return args.IsMonitored;
        }

        /// <summary>Hands the received events to the listeners.</summary>
        public void OnEventReceived(IList<EventBox> events)
        {
            EventReceived?.Invoke(this, new EventReceivedEventArgs(events));
        }
    }
}
