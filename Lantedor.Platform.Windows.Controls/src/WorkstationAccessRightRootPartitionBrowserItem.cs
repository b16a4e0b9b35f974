/*
 * Presents the system configuration as the top partition node in a workstation's access-rights
 * tree. It reports itself as a partition and shows the partition icon. It resolves the root
 * partition lazily through the entity manager. On expansion it loads the system's root partitions
 * with one batched query and returns those that already resolve.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Lantedor.Platform.Windows.Controls
{
    using System.Windows;
    using Lantedor.Epsilon.Common.Interfaces.Workspace;
    using Lantedor.Platform.Windows.Data;
    using Lantedor.Sentinel.Common.DataSet.EntityQuery;
    using Lantedor.Sentinel.Resources;
    using Lantedor.Synergis.Common;
    using Lantedor.Synergis.Common.Enumerations;
    using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;

    /// <summary>
    /// The root of a workstation's access-rights view: the system configuration shown as the root partition;
    /// it expands to the root partitions.
    /// </summary>
    public class WorkstationAccessRightRootPartitionBrowserItem : WorkstationAccessRightPartitionBrowserItem
    {
        public WorkstationAccessRightRootPartitionBrowserItem(IWorkspace workspace, EntityBrowserPresenter presenter, IBOEntity boEntity, IBOEntityWithPrivileges privilegedEntity)
            : base(workspace, presenter, boEntity, privilegedEntity)
        {
        }

        /// <summary>
        /// Edit access to the workstation is needed, and the root partition must resolve.
        /// </summary>
        public override bool CanUserModifyPartition => base.CanUserModifyPartition && Proxy.EntityManager.GetEntity<IBOPartition>(Guids.RootPartition) != null;

        /// <summary>
        /// The root partition, looked up once it resolves.
        /// </summary>
        public override IBOPartition Partition
        {
            get
            {
                // The lookup repeats on every read until it returns an entity, so a missing root
                // partition or a null proxy leaves the result null without caching anything.
                if (m_partition == null && Proxy != null)
                {
                    m_partition = Proxy.EntityManager.GetEntity<IBOPartition>(Guids.RootPartition);
                }

                return m_partition;
            }
        }

        /// <summary>
        /// A partition, though the wrapped entity is the system configuration.
        /// </summary>
        public override EntityType Type => EntityType.Partition;

        public override void UpdateIcon()
        {
            Icon = ImageProvider.GetImageSource(Extension.GetSmallImage(EntityType.Partition));
        }

        public override Task UpdateToolTipTextAsync()
        {
            // In a SaaS application the tooltip is the system name, set synchronously, so a
            // completed task is returned instead of running the base work.
            if (Application.Current is SaasApplication)
            {
                ToolTipText = RetrieveSystemName(true);
                return Task.CompletedTask;
            }

            return base.UpdateToolTipTextAsync();
        }

        protected override async Task<HashSet<Guid>> InternalExpandAsync(CancellationToken ct)
        {
            ct.ThrowIfCancellationRequested();
            var partitions = new HashSet<Guid>();
            // A wrapped entity that is not a system configuration expands to an empty set.
            if (m_boEntity is IBOSystemConfiguration systemConfiguration)
            {
                var query = new EntityGuidQuery();
                foreach (Guid rootPartitionGuid in systemConfiguration.RootPartitions)
                {
                    // Root partitions the entity manager cannot resolve are left out of both the
                    // result and the query; with root partitions A and B where only A resolves,
                    // the result is {A} and only A is queried.
                    if (Proxy.EntityManager.GetEntity<IBOPartition>(rootPartitionGuid) != null)
                    {
                        partitions.Add(rootPartitionGuid);
                        query.AddQuery(rootPartitionGuid, EntityType.Partition, ValidFlags.All & ValidFlags.IsActive);
                    }
                }

                await Proxy.EntityManager.EntityQueryAsync(query);
                // A cancellation during the query throws here, so the collected set is discarded
                // rather than returned.
                ct.ThrowIfCancellationRequested();
            }

            return partitions;
        }

        protected override string RetrieveName()
        {
            return RetrieveSystemName(false);
        }
    }
}
