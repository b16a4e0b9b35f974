// Stand-in for the host platform's privilege check of an action request: collects the privileges required per entity.
using System;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Synergis.Routables.ActionRequests
{
    public interface IPrivilegeCheckContext
    {
        void AddRequiredPrivilege(Guid entity, Privilege privilege);
    }
}
