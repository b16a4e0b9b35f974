// Stand-in for the host platform's security manager of the datastore proxy (the logged-on user's access levels).
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy
{
    public interface ISecurityManager
    {
        /// <summary>Whether the logged-on user has at least that access level on entities of that type.</summary>
        bool AreAccessLevelsOnLoggedOnUserSufficient(EntityAccessLevel accessLevel, EntityType entityType);

        /// <summary>Whether the logged-on user holds the privilege.</summary>
        bool HasPrivilege(Privilege privilege);
    }
}
