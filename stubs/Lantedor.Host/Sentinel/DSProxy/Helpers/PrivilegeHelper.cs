// Stand-in for the host's privilege checks of entities. An event is displayed when a user is logged on. Moving a
// privileged entity (user or user group) is forbidden when the logged-on user lacks the Administrate access level on
// the destination or the source group.
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;

namespace Lantedor.Sentinel.DSProxy.Helpers
{
    public static class PrivilegeHelper
    {
        public static bool IsDisplayed(IBOUser user, EventType eventType) => user != null;

        public static bool IsPrivilegedEntityMoveForbidden(IDatastoreProxy proxy, IBOPrivilegedEntity entity, IBOUserGroup destination, IBOUserGroup source)
        {
            if (proxy.IsAdministrator)
            {
                return false;
            }

            return (destination != null && !proxy.SecurityManager.AreAccessLevelsOnLoggedOnUserSufficient(EntityAccessLevel.Administrate, destination.EntityGuid))
                || (source != null && !proxy.SecurityManager.AreAccessLevelsOnLoggedOnUserSufficient(EntityAccessLevel.Administrate, source.EntityGuid));
        }
    }
}
