// Stand-in for the host platform's legacy user business object (Lantedor.Sentinel.DSProxy.BO.TBOUser): a user with its saved search options.
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;

namespace Lantedor.Sentinel.DSProxy.BO
{
    public interface TBOUser : IBOUser
    {
        /// <summary>The options the user's searches start with.</summary>
        UserSearchOptions SearchOptions { get; }

        /// <summary>The state of that privilege for the user.</summary>
        Lantedor.Sentinel.Common.Interfaces.Privileges.PrivilegeInfo HasPrivilege(Lantedor.Synergis.Common.Enumerations.Privilege privilege);
    }
}
