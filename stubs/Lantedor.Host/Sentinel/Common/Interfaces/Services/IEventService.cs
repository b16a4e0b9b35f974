// Stand-in for the host workspace's event service.
using System;
using Lantedor.Workspace.Services;

namespace Lantedor.Sentinel.Common.Interfaces.Services
{
    public interface IEventService : IService
    {
        void RegisterEventExtender(IEventServiceExtender extender);

        void UnregisterEventExtender(IEventServiceExtender extender);

        event EventHandler<EventMonitoredEventArgs> EventMonitored;

        event EventHandler<EventReceivedEventArgs> EventReceived;

        /// <summary>Whether an event with those fields can be shown in a tile.</summary>
        bool CanBeDisplayedInTile(Lantedor.Synergis.Common.Interfaces.Fields.FieldsCollection fields);
    }
}
