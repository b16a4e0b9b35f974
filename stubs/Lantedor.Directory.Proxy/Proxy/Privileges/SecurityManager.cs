// Stand-in for the host platform's directory security manager: the exception raised when a privilege is missing.
using System;

namespace Lantedor.Directory.Proxy.Privileges
{
    public static class SecurityManager
    {
        public static Exception ThrowPrivilegeException(string message) => new UnauthorizedAccessException(message);

        /// <summary>The privilege that gives that access level on entities of that type: the one named after both
        /// (access level, then the type's plural, e.g. AddAccessControlUnits); None when there is no such privilege.</summary>
        public static Lantedor.Synergis.Common.Enumerations.Privilege GetRequiredPrivilege(Lantedor.Synergis.Common.Interfaces.DatastoreProxy.IDatastoreProxy proxy, Lantedor.Synergis.Common.Enumerations.EntityTypeData entityType, Lantedor.Synergis.Common.Enumerations.EntityAccessLevel accessLevel)
        {
            return Enum.TryParse(accessLevel.ToString() + entityType.Type.ToString() + "s", out Lantedor.Synergis.Common.Enumerations.Privilege privilege) ? privilege : Lantedor.Synergis.Common.Enumerations.Privilege.None;
        }

        /// <summary>The privilege that gives that access level on the entity's type (see GetRequiredPrivilege).</summary>
        public static Lantedor.Synergis.Common.Enumerations.Privilege GetPrivilegeId(Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities.IBOEntity entity, Lantedor.Synergis.Common.Enumerations.EntityAccessLevel accessLevel)
        {
            return GetRequiredPrivilege(null, new Lantedor.Synergis.Common.Enumerations.EntityTypeData(entity.Type), accessLevel);
        }
    }
}
