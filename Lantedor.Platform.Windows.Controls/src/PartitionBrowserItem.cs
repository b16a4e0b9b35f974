/*
 * Shows a partition in the browser tree and expands it into its child partitions. Outside the flat
 * view its identifier gets a prefix that separates the system partition from the others.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Synergis.Common;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Common.Interfaces.EntityBrowser;
using Lantedor.Synergis.Windows.Data.EntityBrowser;

#pragma warning disable 649

namespace Lantedor.Platform.Windows.Controls
{
    [EntityBrowserItem(EntityType.Partition)]
    public class PartitionBrowserItem : BrowserItem
    {
        public override bool IsPartition => true;

        protected override string UniqueIdentifier
        {
            get
            {
                // The flat view keeps the base identifier. Elsewhere the system partition gets "
                // 01 " and other partitions get " 00 ".
                if (Presenter.ViewType == typeof(EntityBrowserFlatView))
                {
                    return base.UniqueIdentifier;
                }

                var baseString = base.UniqueIdentifier;
                return Entity.EntityGuid == Lantedor.Synergis.Common.Guids.SystemPartition ? $" 01 {baseString}" : $" 00 {baseString}";
            }
        }
        
        public PartitionBrowserItem(IWorkspace workspace, EntityBrowserPresenter presenter, IBOEntity boPartition) :
            base(workspace, presenter, boPartition)
        {
            Children.Add(Empty);
        }

        /// <summary>
        /// Completes synchronously, and an entity that is not an IBOPartition yields an empty set.
        /// </summary>
        protected override Task<HashSet<Guid>> InternalExpandAsync(CancellationToken ct)
        {
            ct.ThrowIfCancellationRequested();

            if (m_boEntity is IBOPartition entityPartition)
            {
                return Task.FromResult(new HashSet<Guid>(entityPartition.ChildPartitions));
            }

            return Task.FromResult(new HashSet<Guid>());
        }
    }
}
