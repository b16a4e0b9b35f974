// Stand-in for the host platform's notification of one inserted (or removed) entity, as the proxy's entity events list them.
using Lantedor.Synergis.Routables.Events;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Events
{
    public class EventInsertData : EventUpdateData
    {
    }
}
