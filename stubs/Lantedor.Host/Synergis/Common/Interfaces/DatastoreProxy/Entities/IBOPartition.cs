// Stand-in for the host platform's partition entity.
using System;
using System.Collections.Generic;
using Lantedor.Sentinel.Common.Interfaces.Privileges;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities
{
    public interface IBOPartition : IBOEntity
    {
        List<Guid> ChildPartitions { get; }

        /// <summary>Whether the user has the privilege on the partition.</summary>
        PrivilegeInfo UserHasEntityPrivilege(Guid user, Privilege privilege);

        /// <summary>Whether that user may reach the partition.</summary>
        PartitionAccessInfo GetPartitionInfoForUser(Guid user);

        /// <summary>Whether that workstation may reach the partition.</summary>
        PartitionAccessInfo GetPartitionInfoForWorkstation(Guid workstation);
    }
}
