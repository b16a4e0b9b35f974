using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Lantedor.Platform.Windows.Controls
{
    using Lantedor.Epsilon.Common.Interfaces.Workspace;
    using Lantedor.Sentinel.Common.DataSet.EntityQuery;
    using Lantedor.Synergis.Common.Enumerations;
    using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;

    /// <summary>
    /// A partition in a workstation's access-rights view; it expands to its child partitions.
    /// </summary>
    public class WorkstationAccessRightPartitionBrowserItem : WorkstationAccessRightsBrowserItem
    {
        public WorkstationAccessRightPartitionBrowserItem(IWorkspace workspace, EntityBrowserPresenter presenter, IBOEntity boEntity, IBOEntityWithPrivileges privilegedEntity)
            : base(workspace, presenter, boEntity, privilegedEntity)
        {
        }

        /// <summary>
        /// Whether the logged-on user may change the workstation's access to this partition or its sub-partitions.
        /// </summary>
        public override bool CanUserModifyPartition => PrivilegedEntity.LoggedOnUserHasAccess(EntityAccessLevel.Edit);

        public override bool IsPartition => true;

        /// <summary>
        /// Loads the child partitions that resolve, in one query, and returns their Guids.
        /// </summary>
        protected override async Task<HashSet<Guid>> InternalExpandAsync(CancellationToken ct)
        {
            ct.ThrowIfCancellationRequested();
            var partitions = new HashSet<Guid>();
            if (m_boEntity is IBOPartition partition)
            {
                var query = new EntityGuidQuery();
                foreach (Guid subPartitionGuid in partition.ChildPartitions)
                {
                    if (Proxy.EntityManager.GetEntity<IBOPartition>(subPartitionGuid) != null)
                    {
                        partitions.Add(subPartitionGuid);
                        query.AddQuery(subPartitionGuid, EntityType.Partition, ValidFlags.All & ValidFlags.IsActive);
                    }
                }

                await Proxy.EntityManager.EntityQueryAsync(query);
                ct.ThrowIfCancellationRequested();
            }

            return partitions;
        }
    }
}
