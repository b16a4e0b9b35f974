// Stand-in for the host platform's event manager: sends actions to their recipients.
using Lantedor.Synergis.Routables.Actions;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy
{
    public interface IEventManager
    {
        void SendAction(RoutableAction action);
    }
}
