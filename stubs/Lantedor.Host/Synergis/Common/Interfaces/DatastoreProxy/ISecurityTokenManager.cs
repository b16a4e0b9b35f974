// Stand-in for the host platform's privileges of the logged-on user's security token.
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy
{
    public interface ISecurityTokenManager
    {
        /// <summary>Whether the current user holds the privilege on at least one partition.</summary>
        bool IsPrivilegeGrantedAnywhereToCurrentUser(Privilege privilege);

        /// <summary>A token carrying the user's global privileges, for requests to other servers.</summary>
        Lantedor.Platform.Interfaces.DatastoreProxy.Workflows.Claims.AccessTokenResult EnsureHasGlobalPrivileges();
    }
}
