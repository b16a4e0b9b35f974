using System;
using Lantedor.Platform.Common.Extensions;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Lantedor.Epsilon.Common.Interfaces.Workspace;

using Lantedor.Sentinel.Common.DataSet.EntityQuery;
using Lantedor.Synergis.Common;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Sentinel.Common.Interfaces.ReportQuery;

namespace Lantedor.Platform.Windows.Controls
{
    /// <summary>
    /// Logical partition children view item for an area
    /// </summary>
    public class LogicalPartitionViewAreaItem : AreaBrowserItem
    {
        /// <summary>
        /// Area
        /// </summary>
        /// <param name="workspace">workspace</param>
        /// <param name="presenter">Presenter</param>
        /// <param name="area">Actual BO</param>
        public LogicalPartitionViewAreaItem(IWorkspace workspace, EntityBrowserPresenter presenter, IBOArea area) :
            base(workspace, presenter, area)
        {
        }

        /// <summary>
        /// Queries the logical children of the area, within the specific partition if one is set
        /// </summary>
        /// <returns>Task</returns>
        protected override async Task<HashSet<Guid>> InternalExpandAsync(CancellationToken ct)
        {
            // Cancellation is checked before any lookup or query is made.
            ct.ThrowIfCancellationRequested();

            // Duplicate ids in the query result collapse to one entry, by the comparer given here.
            var results = new HashSet<Guid>(FairGuidComparer.Default);
            // With no entity behind the item there is nothing to expand, so an empty set is
            // returned.
            if (m_boEntity == null)
                return results;

            //Specific partition not found, no need to query anything
            if (SpecificPartition != Guid.Empty)
            {
                // A specific partition the entity manager cannot resolve yields an empty set
                // without running the query at all.
                var partition = Proxy.EntityManager.GetEntity<IBOPartition>(SpecificPartition);
                if (partition == null)
                    return results;
            }

            //Build the query
            var query = new EntityLogicalChildQuery();
            query.QueryData = new Dictionary<Guid, EntityGuidQueryData>();
            // The query is keyed by this area's own id and limited to the partition flag.
            query.QueryData.Add(Guid, new EntityGuidQueryData(Guid, EntityType.Area, ValidFlags.Partition));
            query.SpecificPartition = SpecificPartition;

            var result = await Proxy.EntityManager.EntityQueryAsync(query);

            // Checked again after the await, so a cancellation raised while the query ran discards
            // its results instead of returning them.
            ct.ThrowIfCancellationRequested();
            // A null query result also leaves the set empty.
            if (result != null)
            {
                foreach (Guid guid in result.Results)
                {
                    results.Add(guid);
                }
            }

            return results;
        }
    }

    /// <summary>
    /// SystemConfig in system configuration
    /// </summary>
    public class LogicalViewSystemConfigPartitionItem : LogicalViewPartitionItem
    {
        /// <summary>
        /// Entity type
        /// </summary>
        public override EntityType Type => EntityType.SystemConfiguration;

        /// <summary>
        /// System configuration guid
        /// </summary>
        public override Guid Guid => Guids.RootPartition;

        /// <summary>
        /// Child partitions
        /// </summary>
        protected override List<Guid> ChildPartitions
        {
            get
            {
                var children = new List<Guid>();

                // If the entity is not a system configuration, an empty list is returned.
                var systemConfig = m_boEntity as IBOSystemConfiguration;
                if (systemConfig != null)
                {
                    children = systemConfig.RootPartitions;
                }
                return children;
            }
        }

        /// <summary>
        /// Create a Partition entity browser item for the system configuration
        /// </summary>
        /// <param name="workspace">workspace</param>
        /// <param name="presenter">Browser presenter</param>
        /// <param name="systemConfig">System configuration</param>
        public LogicalViewSystemConfigPartitionItem(IWorkspace workspace, EntityBrowserPresenter presenter, IBOEntity systemConfig)
            : base(workspace, presenter, systemConfig)
        {
        }

        /// <summary>
        /// Update the icon used for the label
        /// </summary>
        public override void UpdateIcon()
        {
            // The icon is always the small system-configuration image, whatever the entity's
            // state.
            Icon = Lantedor.Sentinel.Resources.ImageProvider.GetImageSource(Lantedor.Synergis.Common.Enumerations.Extension.GetSmallImage(EntityType.SystemConfiguration));
        }
    }
}
