// Stand-in for the host's privilege checks of routables: an event is displayed when a user is logged on.
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;

namespace Lantedor.Sentinel.Routables.Common
{
    public static class PrivilegeHelper
    {
        public static bool IsDisplayed(IBOUser user, EventType eventType) => user != null;
    }
}
