// Stand-in for the host's role synchronization helper (whether a role's owned entities can be taken back on deletion).
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;

namespace Lantedor.RoleManagement.Helpers
{
    public static class RoleSynchronizationHelper
    {
        /// <summary>Reclaiming the ownership of synchronized entities is a feature of the full platform: not available here.</summary>
        public static bool CanReclaimEntitiesOwnership(IDatastoreProxy proxy) => false;
    }
}
