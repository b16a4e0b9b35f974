/*
 * Builds the paged member lists that an entity browser shows for a partition, plus a variant
 * rooted at the system configuration. QueryCurrentPageAsync puts the child partitions on page 1
 * only, then builds a PartitionMembersPageQuery from the presenter's entity types and filters, and
 * sends it through Proxy.EntityManager. It drops the browsed item's own GUID from what comes back.
 * The system-configuration subclass reports RootPartition as its GUID and its root partitions as
 * children, and changes the icon, tooltip and name. Cancellation is checked before the query and
 * again after it returns.
 */
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Platform.Common.Core;
using Lantedor.Platform.Windows.Controls;
using Lantedor.Platform.Windows.Data;
using Lantedor.Sentinel.Common.Config;
using Lantedor.Sentinel.Common.DataSet.EntityQuery;
using Lantedor.Sentinel.Common.Interfaces.ReportQuery;
using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Common.Config;
using Lantedor.Synergis.Common.Enumerations;
using static Lantedor.Synergis.Common.Guids;
using Lantedor.Synergis.Common.Interfaces;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using System;
using Lantedor.Platform.Common.Extensions;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using RoleGuids = Lantedor.Sentinel.Common.Config.Define.RoleGuids;
namespace Lantedor.Platform.Windows.Controls
{
    public class PartitionMembersViewItem : PageBrowserItem
    {
        /// <summary>
        /// Gets the child partition GUIDs.
        /// </summary>
        /// <value>The child partitions.</value>
        protected virtual List<Guid> ChildPartitions
        {
            get
            {
                // Stays empty when m_boEntity is not an IBOPartition, which includes when it is
                // null.
                var chilPartitions = new List<Guid>();

                if (m_boEntity is IBOPartition partition)
                {
                    chilPartitions = partition.ChildPartitions;
                }

                return chilPartitions;
            }
        }

        public override bool IsPartition => true;

        public PartitionMembersViewItem(IWorkspace workspace, EntityBrowserPresenter presenter, IBOEntity partition) : base(workspace, presenter, partition)
        {
        }

        protected override async Task<HashSet<Guid>> QueryCurrentPageAsync(CancellationToken ct)
        {
            ct.ThrowIfCancellationRequested();
            // FairGuidComparer in a set means a GUID found both among the child partitions and in
            // the query results is listed once.
            var results = new HashSet<Guid>(FairGuidComparer.Default);

            // With no entity, an empty set comes back before the presenter or proxy is used.
            if (m_boEntity == null)
            {
                return results;
            }

            // Partition and system configuration requires special handling
            if (CurrentPage == 1)
            {
                // Children are added on top of the PageSize query results, so page 1 can hold more
                // than PageSize GUIDs.
                results.UnionWith(ChildPartitions);
            }


            // The provider must be an EntityBrowserPartitionMembersView, because presenter is
            // dereferenced below with no null check.
            var presenter = Presenter.Provider as EntityBrowserPartitionMembersView;
            var partitionMembersQuery = new PartitionMembersPageQuery
            {
                Partition = Guid
            };
            partitionMembersQuery.EntityTypes.AddRange(presenter.PartitionChildrenEntityTypes);
            // Partitions come in through ChildPartitions on page 1, so these types are taken out
            // of the query to keep them from showing again on every page.
            partitionMembersQuery.EntityTypes.Remove(EntityType.SystemConfiguration);
            partitionMembersQuery.EntityTypes.Remove(EntityType.Partition);
            // Only valid entities whose Deleted state is off are returned.
            partitionMembersQuery.State.StateMustBeOff(States.Deleted);
            partitionMembersQuery.ValidFlag = ValidFlags.Valid;
            partitionMembersQuery.ExcludedGuids = Presenter.ExcludedEntities;
            partitionMembersQuery.PageSize = PageSize;
            partitionMembersQuery.Page = CurrentPage;

            // Include external system roles if required
            if (partitionMembersQuery.EntityTypes.Contains(EntityType.Role))
            {
                foreach (var roleType in presenter.EntityTypes.RoleTypes)
                {
                    // For each role type the presenter allows, a Role entry is added, qualified by
                    // the byte of that role's external system type.
                    partitionMembersQuery.EntityTypes.Add(EntityType.Role, new[] { (byte)RoleGuids.GetExternalSystemType(roleType) });
                }
            }
            if (presenter.EntityOwnerTypes != null)
            {
                // The owner-type filter is set only when the presenter supplies one; otherwise the
                // query keeps its default.
                partitionMembersQuery.EntityExternalSystemTypes = presenter.EntityOwnerTypes;
            }

            // Search for the results
            var resultSet = await Proxy.EntityManager.EntityQueryAsync(partitionMembersQuery);
            ct.ThrowIfCancellationRequested();

            if (resultSet != null)
            {
                // More pages exist when the result count is above PageSize: with PageSize 50, a
                // result of 51 GUIDs sets CanShowMore.
                CanShowMore = resultSet.Results.Count > PageSize;

                // Remove the partition being browsed if it is included in the result set
                foreach (var result in resultSet.Results)
                {
                    // Guid is virtual, so in the system configuration subclass this skips
                    // RootPartition.
                    if (result != Guid)
                    {
                        results.Add(result);
                    }
                }
            }

            return results;
        }
    }

    public class PartitionMembersViewSystemConfigBrowserItem : PartitionMembersViewItem
    {
        public override EntityType Type => EntityType.SystemConfiguration;

        /// <summary>
        /// The system configuration item is queried and filtered as the root partition.
        /// </summary>
        public override Guid Guid => RootPartition;

        /// <summary>
        /// Gets the child partition GUIDs.
        /// </summary>
        /// <value>The child partitions.</value>
        protected override List<Guid> ChildPartitions
        {
            get
            {
                var chilPartitions = new List<Guid>();

                if (m_boEntity is IBOSystemConfiguration partition)
                {
                    // The root partitions take the place of child partitions on page 1.
                    chilPartitions = partition.RootPartitions;
                }

                return chilPartitions;
            }
        }

        public PartitionMembersViewSystemConfigBrowserItem(IWorkspace workspace, EntityBrowserPresenter presenter, IBOSystemConfiguration systemConfig) : base(workspace, presenter, systemConfig)
        {
        }

        public override void UpdateIcon()
        {
            Icon = ImageProvider.GetImageSource(EntityType.SystemConfiguration.GetSmallImage());
        }

        public override Task UpdateToolTipTextAsync()
        {
            // Under a SaasApplication the tooltip is the system name, fetched with true; other
            // applications use the base tooltip.
            if (Application.Current is SaasApplication)
            {
                ToolTipText = RetrieveSystemName(true);
                return Task.CompletedTask;
            }

            return base.UpdateToolTipTextAsync();
        }

        protected override string RetrieveName()
        {
            // The displayed name is the system name, fetched with false.
            return RetrieveSystemName(false);
        }
    }
}
