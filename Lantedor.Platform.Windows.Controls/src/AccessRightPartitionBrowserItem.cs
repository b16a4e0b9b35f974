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
    /// This class is the sub class of AccessRightBrowserItem
    /// </summary>
    public class AccessRightPartitionBrowserItem : AccessRightBrowserItem
    {
        /// <summary>
        /// To determine if current logged-on user can modify this partition or its sub-partitions
        /// </summary>
        public override bool CanUserModifyPartition
        {
            get { return PrivilegedEntity.LoggedOnUserHasAccess(EntityAccessLevel.Edit); }
        }

        /// <summary>
        /// Gets a value indicating whether [is partition].
        /// </summary>
        public override bool IsPartition
        {
            get { return true; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AccessRightPartitionBrowserItem"/> class.
        /// </summary>
        public AccessRightPartitionBrowserItem(IWorkspace workspace, EntityBrowserPresenter presenter, IBOEntity boEntity, IBOEntityWithPrivileges privilegedEntity)
            : base(workspace, presenter, boEntity, privilegedEntity)
        {
        }

        /// <summary>
        /// Expands the AccessRight partition async.
        /// </summary>
        /// <param name="ct">The ct.</param>
        protected override async Task<HashSet<Guid>> InternalExpandAsync(CancellationToken ct)
        {
            ct.ThrowIfCancellationRequested();
            HashSet<Guid> partitions = new HashSet<Guid>();

            // Only a partition has child partitions. For any other entity, nothing is queried and
            // the returned set is empty.
            var partition = m_boEntity as IBOPartition;
            if (partition != null)
            {
                // All resolvable children go into one query, so they load in a single
                // EntityQueryAsync call rather than one call per child.
                var query = new EntityGuidQuery();
                foreach (Guid subPartitionGuid in partition.ChildPartitions)
                {
                    // Children that GetEntity cannot resolve are skipped, so they are neither
                    // returned nor queried.
                    var subPartition = Proxy.EntityManager.GetEntity<IBOPartition>(subPartitionGuid);
                    if (subPartition != null)
                    {
                        partitions.Add(subPartitionGuid);
                        query.AddQuery(subPartitionGuid, EntityType.Partition, ValidFlags.All & ValidFlags.IsActive);
                    }
                }

                await Proxy.EntityManager.EntityQueryAsync(query);
                // Checked again after the await, so a cancelled expand throws instead of returning
                // the set.
                ct.ThrowIfCancellationRequested();
            }

            return partitions;
        }
    }
}
