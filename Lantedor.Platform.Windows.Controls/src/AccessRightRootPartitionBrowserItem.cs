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
    /// This class is the sub class of AccessRightPartitionBrowserItem
    /// </summary>
    public class AccessRightRootPartitionBrowserItem : AccessRightPartitionBrowserItem
    {
        /// <summary>
        /// To determine if current logged-on user can modify this partition or its sub-partitions
        /// </summary>
        public override bool CanUserModifyPartition
        {
            // Edit access alone is not enough. The root partition must also be resolvable,
            // otherwise editing is refused.
            get { return base.CanUserModifyPartition && (Proxy.EntityManager.GetEntity<IBOPartition>(Guids.RootPartition) != null); }
        }

        /// <summary>
        /// Gets the partition info.
        /// </summary>
        /// <value>The partition.</value>
        public override IBOPartition Partition
        {
            get
            {
                // Lazily loaded and cached once found. While Proxy is null or the lookup returns
                // null, this returns null and tries again on the next read.
                if (m_partition == null && Proxy != null)
                {
                    m_partition = Proxy.EntityManager.GetEntity<IBOPartition>(Guids.RootPartition);
                }

                return m_partition;
            }
        }

        /// <summary>
        /// Gets the entity type.
        /// </summary>
        public override EntityType Type
        {
            // Fixed to Partition because the wrapped entity is the system configuration, not a
            // partition.
            get { return EntityType.Partition; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AccessRightRootPartitionBrowserItem"/> class.
        /// </summary>
        public AccessRightRootPartitionBrowserItem(IWorkspace workspace, EntityBrowserPresenter presenter, IBOEntity boEntity, IBOEntityWithPrivileges privilegedEntity)
            : base(workspace, presenter, boEntity, privilegedEntity)
        {
        }

        /// <summary>
        /// Updates icon.
        /// </summary>
        public override void UpdateIcon()
        {
            // The icon comes from the Partition type for the same reason, not from the wrapped
            // entity.
            Icon = ImageProvider.GetImageSource(Extension.GetSmallImage(EntityType.Partition));
        }

        /// <summary>
        /// Update the tooltip text.
        /// </summary>
        public override Task UpdateToolTipTextAsync()
        {
            // Under SaasApplication the tooltip is the system name, set synchronously. Other
            // applications use the base tooltip.
            if (Application.Current is SaasApplication)
            {
                ToolTipText = RetrieveSystemName(true);
                return Task.CompletedTask;
            }
            return base.UpdateToolTipTextAsync();
        }

        /// <summary>
        /// Expands the AccessRight partition async.
        /// </summary>
        /// <param name="ct">The ct.</param>
        protected override async Task<HashSet<Guid>> InternalExpandAsync(CancellationToken ct)
        {
            ct.ThrowIfCancellationRequested();
            HashSet<Guid> partitions = new HashSet<Guid>();

            // The root wraps the system configuration, so its children come from RootPartitions
            // instead of ChildPartitions. Any other entity yields an empty set.
            var systemConfiguration = m_boEntity as IBOSystemConfiguration;
            if (systemConfiguration != null)
            {
                var query = new EntityGuidQuery();
                foreach (Guid subPartitionGuid in systemConfiguration.RootPartitions)
                {
                    var rootPartition = Proxy.EntityManager.GetEntity<IBOPartition>(subPartitionGuid);
                    if (rootPartition != null)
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

        /// <summary>
        /// Retrieve the partition name.
        /// </summary>
        protected override string RetrieveName()
        {
            // Shows the system name. The tooltip calls the same method with true instead of false.
            return RetrieveSystemName(false);
        }
    }
}
