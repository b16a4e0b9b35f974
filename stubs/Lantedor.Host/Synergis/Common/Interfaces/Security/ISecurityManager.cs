// Stand-in for the host's security manager of the datastore proxy (what the logged-on user may see).
using Lantedor.Synergis.Common.Enumerations;
using System;
using Lantedor.Sentinel.Common.Interfaces.Privileges;

namespace Lantedor.Synergis.Common.Interfaces.Security
{
    public interface ISecurityManager
    {
        bool AreAccessLevelsOnLoggedOnUserSufficient(EntityAccessLevel accessLevel, EntityType entityType);
        bool IsEventDisplayed(EventType eventType);
        bool AreAccessLevelsOnLoggedOnUserSufficient(EntityAccessLevel accessLevel, Guid entity);
        PrivilegeInfo GetPrivilegeInfo(Privilege privilege);
        bool IsPrivilegeGranted(Privilege privilege);
    }
}
