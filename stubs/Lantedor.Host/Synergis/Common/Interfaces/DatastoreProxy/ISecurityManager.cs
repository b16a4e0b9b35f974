// Stand-in for the host platform's access checks of the logged-on user.
using System;
using Lantedor.Synergis.Common.Enumerations;
using System.Collections.Generic;
using Lantedor.Synergis.Routables.Actions;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy
{
    public interface ISecurityManager
    {
        /// <summary>Whether the logged-on user has that access level on the entity.</summary>
        bool AreAccessLevelsOnLoggedOnUserSufficient(EntityAccessLevel accessLevel, Guid entity);

        /// <summary>Whether the logged-on user may send that action to the entity.</summary>
        bool AreAccessLevelsOnLoggedOnUserSufficient(Guid entity, ActionType action);
        /// <summary>Whether the logged-on user has at least that access level on entities of that type.</summary>
        bool AreAccessLevelsOnLoggedOnUserSufficient(EntityAccessLevel accessLevel, EntityType entityType);

        /// <summary>Whether the logged-on user holds the privilege.</summary>
        bool HasPrivilege(Privilege privilege);

        /// <summary>Whether events of that type are shown to the logged-on user.</summary>
        bool IsEventDisplayed(EventType eventType);

        Lantedor.Sentinel.Common.Interfaces.Privileges.PrivilegeInfo GetPrivilegeInfo(Privilege privilege);

        bool IsPrivilegeGranted(Privilege privilege);

        bool IsActionDisplayed(ActionType actionType);
        bool IsEntityTypeDisplayed(EntityType entityType);
        /// <summary>Whether the logged-on user has that access level on entities of that type.</summary>
        bool HasAccess(EntityAccessLevel accessLevel, EntityType entityType);
        /// <summary>The partitions on which the logged-on user has the privilege.</summary>
        List<Guid> GetAllPartitions(Privilege privilege);
        /// <summary>Those of the partitions on which the logged-on user has the privilege.</summary>
        List<Guid> GetAcceptedPartitions(List<Guid> partitions, Privilege privilege);

        bool AreAccessLevelsOnLoggedOnUserSufficient(ActionType action);
        bool AreAccessLevelsOnLoggedOnUserSufficient(RoutableAction action);
        /// <summary>Whether the logged-on user has that access level on entities of that type in that partition.</summary>
        bool AreAccessLevelsOnLoggedOnUserSufficient(EntityAccessLevel accessLevel, EntityType entityType, Guid partition);
        /// <summary>Whether that user has the privilege.</summary>
        bool IsPrivilegeGranted(Privilege privilege, Guid user);
        /// <summary>Whether that user has the privilege on that entity.</summary>
        bool IsPrivilegeGranted(Privilege privilege, Guid user, Guid entity);
    }
}
