using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Sentinel.Common;
using Lantedor.Sentinel.Common.DataSet.EntityQuery;
using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Lantedor.Sentinel.DSProxy.Helpers;
using Lantedor.Sentinel.DSProxy;

namespace Lantedor.Platform.Windows.Controls
{
    /// <summary>
    /// Represents a partition
    /// </summary>
    public class AccessiblePartitionBrowserItem : AccessibleBrowserItem
    {
        /// <summary>
        /// ReadOnly: Is this a partition? Yes!
        /// </summary>
        public override bool IsPartition => true;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="workspace">Workspace to use. Cannot be null.</param>
        /// <param name="presenter">Presenter to use. Cannot be null.</param>
        /// <param name="boEntity">Entity to manage. Cannot be null.</param>
        /// <param name="privilegedEntity">Privileged wrapper of the entity used for permissions. Cannot be null.</param>
        public AccessiblePartitionBrowserItem(IWorkspace workspace, EntityBrowserPresenter presenter, IBOEntity boEntity, IBOPrivilegedEntity privilegedEntity)
            : base(workspace, presenter, boEntity, privilegedEntity) { }

        /// <summary>
        /// Expands the browser item
        /// </summary>
        /// <param name="ct">Token for canceling the operation</param>
        /// <returns>A task with the results from the operation.</returns>
        protected override async Task<HashSet<Guid>> InternalExpandAsync(CancellationToken ct)
        {
            // A cancelled expansion stops before any partition lookup or query is made.
            ct.ThrowIfCancellationRequested();

            // Only the child partitions that the privileged entity allows are returned, so the
            // user sees just the sub-partitions they may access.
            var partitionGuids = PartitionHelper.GetChildPartitions(Proxy, m_boEntity, PrivilegedEntity);
            var result = new HashSet<Guid>();

            // All children go into one batched query, so expanding costs a single round trip
            // however many sub-partitions there are.
            var query = new EntityGuidQuery();
            foreach (var guid in partitionGuids)
            {
                result.Add(guid);
                query.AddQuery(guid, EntityType.Partition, ValidFlags.BOLocal | ValidFlags.BORemote | ValidFlags.BORead);
            }

            // The query result is discarded. It is awaited only so that the child partitions are
            // loaded before the caller builds their nodes.
            await Proxy.EntityManager.EntityQueryAsync(query);

            // The load may already be finished, but a cancellation during it still throws instead
            // of returning the set.
            ct.ThrowIfCancellationRequested();
            return result;
        }
    }

    /// <summary>
    /// Represents the root partition
    /// </summary>
    public class AccessibleRootPartitionBrowserItem : AccessiblePartitionBrowserItem
    {
        /// <summary>
        /// ReadOnly: The type of the root partition, which is always a partition.
        /// </summary>
        public override EntityType Type { get { return EntityType.Partition; } }

        /// <summary>
        /// ReadOnly: The base unique identifier prefixed with a fixed marker.
        /// </summary>
        protected override string UniqueIdentifier { get { return " 0001 " + base.UniqueIdentifier; } }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="workspace">Workspace to use. Cannot be null.</param>
        /// <param name="presenter">Presenter to use. Cannot be null.</param>
        /// <param name="boEntity">Entity to manage. Cannot be null.</param>
        /// <param name="privilegedEntity">Privileged wrapper of the entity used for permissions. Cannot be null.</param>
        public AccessibleRootPartitionBrowserItem(IWorkspace workspace, EntityBrowserPresenter presenter, IBOEntity boEntity, IBOPrivilegedEntity privilegedEntity)
            : base(workspace, presenter, boEntity, privilegedEntity) { }

        /// <summary>
        /// Updates the Icon depending on the current state.
        /// </summary>
        public override void UpdateIcon()
        {
            // The root always shows the plain partition image, whatever its state.
            Icon = ImageProvider.GetImageSource(EntityType.Partition.GetSmallImage());
        }
    }
}
