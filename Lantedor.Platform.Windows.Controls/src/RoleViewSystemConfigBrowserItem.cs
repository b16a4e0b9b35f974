/*
 * Builds the paged child lists of a role-oriented entity browser. The system-configuration item
 * returns the provider's specific roles if any, otherwise queries valid roles, and the partition
 * items return child partitions on the first page followed by a server query of partition members.
 * The system-configuration partition item reuses the partition logic but takes its children from
 * the system configuration's root partitions and reports the root partition's Guid. After each
 * awaited server query, cancellation is checked again, and CanShowMore is set from whether the
 * result count exceeds PageSize.
 */
using System;
using Lantedor.Platform.Common.Extensions;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using Lantedor.Collections.Generic;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Platform.Configuration;
using Lantedor.Platform.Windows.Controls;
using Lantedor.Platform.Windows.Data;
using Lantedor.Sentinel.Common.Config.Define;
using Lantedor.Sentinel.Common.DataSet.EntityQuery;
using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Common;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Windows.Controls;

namespace Lantedor.Platform.Windows.Controls;

public sealed class RoleViewSystemConfigBrowserItem : PageBrowserItem
{
    public RoleViewSystemConfigBrowserItem(IWorkspace workspace, EntityBrowserPresenter presenter, IBOEntity entity) : base(workspace, presenter, entity)
    {
    }

    /// <summary>
    /// Under a SaasApplication the tooltip is the system name, set synchronously; other
    /// applications fall back to the base tooltip logic.
    /// </summary>
    public override Task UpdateToolTipTextAsync()
    {
        if (Application.Current is SaasApplication)
        {
            ToolTipText = RetrieveSystemName(true);
            return Task.CompletedTask;
        }

        return base.UpdateToolTipTextAsync();
    }

    protected override async Task<HashSet<Guid>> QueryCurrentPageAsync(CancellationToken ct)
    {
        ct.ThrowIfCancellationRequested();

        // The set removes duplicate Guids among the entries added below.
        var results = new HashSet<Guid>(FairGuidComparer.Default);

        if (Presenter.Provider is EntityBrowserRoleView roleViewProvider)
        {
            // Specific roles replace the server query entirely, so no page is applied and
            // CanShowMore is left unchanged.
            if (roleViewProvider.SpecificRoles.Count > 0)
            {
                results.AddRange(roleViewProvider.SpecificRoles);
            }
            else
            {
                EntityQuery entityQuery;

                // With role types present, the query is built from the provider's entity types
                // minus the excluded root types, and each role type is mapped to an external
                // system type; role types mapping to NotSpecified add no filter.
                if (roleViewProvider.EntityTypes.RoleTypes.Count > 0)
                {
                    var query = new RoleRootEntitiesPageQuery();
                    query.EntityTypes.AddRange(roleViewProvider.EntityTypes);

                    // Remove excludes types.
                    foreach (var excludedType in EntityBrowserRoleView.ExcludedRootEntityTypes)
                    {
                        query.EntityTypes.Remove(excludedType);
                    }

                    foreach (var roleType in roleViewProvider.EntityTypes.RoleTypes)
                    {
                        var externalSystemType = RoleGuids.GetExternalSystemType(roleType);
                        if (externalSystemType != ExternalSystemType.NotSpecified)
                        {
                            query.RoleTypes.Add(externalSystemType);
                        }
                    }

                    query.ValidFlag = ValidFlags.OnlyValid;
                    query.PageSize = PageSize;
                    query.Page = CurrentPage;

                    entityQuery = query;
                }
                else
                {
                    // Without role types, every valid role entity is queried instead.
                    entityQuery = new EntityPageQuery
                    {
                        EntityTypes = { { EntityType.Role, Array.Empty<byte>() } },
                        ValidFlag = ValidFlags.OnlyValid,
                        PageSize = PageSize,
                        Page = CurrentPage
                    };

                    // This fallback query leaves out entities whose state has BuiltIn set.
                    entityQuery.State.StateMustBeOff(States.BuiltIn);
                }

                var result = await Proxy.EntityManager.EntityQueryAsync(entityQuery);

                ct.ThrowIfCancellationRequested();

                if (result != null)
                {
                    // For example, with PageSize 50, a result of 51 Guids sets CanShowMore to true
                    // while 50 sets it to false; every returned Guid is still added.
                    CanShowMore = result.Results.Count > PageSize;
                    results.AddRange(result.Results);
                }
            }
        }

        return results;
    }

    protected override string RetrieveName()
    {
        return RetrieveSystemName(false);
    }
}

public class RoleViewPartitionBrowserItem : PageBrowserItem
{
    /// <summary>
    /// An entity that is not an IBOPartition yields no child partitions.
    /// </summary>
    protected virtual List<Guid> ChildPartitions =>
        m_boEntity is IBOPartition partition ? partition.ChildPartitions : new List<Guid>();

    public override bool IsPartition => true;

    public RoleViewPartitionBrowserItem(IWorkspace workspace, EntityBrowserPresenter presenter, IBOEntity partition) : base(workspace, presenter, partition)
    {
    }

    protected override async Task<HashSet<Guid>> QueryCurrentPageAsync(CancellationToken ct)
    {
        ct.ThrowIfCancellationRequested();

        var results = new HashSet<Guid>(FairGuidComparer.Default);
        if (m_boEntity is null)
        {
            return results;
        }

        // Child partitions are added only on page 1, so later pages do not repeat them.
        if (CurrentPage == 1)
        {
            // 1st page, lets add the child partitions
            foreach (var childPartitionGuid in ChildPartitions)
            {
                results.Add(childPartitionGuid);
            }
        }

        // If this item's Guid does not resolve to a partition, only the child partitions collected
        // above are returned.
        var entity = Proxy.EntityManager.GetEntity<IBOPartition>(Guid);
        if (entity is null)
        {
            return results;
        }

        // The provider is expected to be an EntityBrowserPartitionMembersView, because it is
        // dereferenced below without a null check.
        var entityBrowserPartitionMembersView = Presenter.Provider as EntityBrowserPartitionMembersView;
        var query = new RoleRootEntitiesPageQuery
        {
            SpecificPartition = Guid
        };

        // Add the types defined by the provider.
        query.EntityTypes.AddRange(entityBrowserPartitionMembersView!.PartitionChildrenEntityTypes);

        // Remove excluded types.
        foreach (var excludedType in EntityBrowserRoleView.ExcludedRootEntityTypes)
        {
            query.EntityTypes.Remove(excludedType);
        }

        query.ValidFlag = ValidFlags.OnlyValid;
        query.PageSize = PageSize;
        query.Page = CurrentPage;

        // External system type filters are added only when the presenter browses roles.
        if (Presenter.EntityTypes.Contains(EntityType.Role))
        {
            query.RoleTypes.AddRange(entityBrowserPartitionMembersView.GetExternalSystemTypes());
        }

        var result = await Proxy.EntityManager.EntityQueryAsync(query);

        ct.ThrowIfCancellationRequested();

        if (result != null)
        {
            CanShowMore = result.Results.Count > PageSize;

            foreach (var childGuid in result.Results)
            {
                // Remove the initial partition, we already added the child partitions.
                if (childGuid != Guid)
                {
                    results.Add(childGuid);
                }
            }
        }

        return results;
    }
}

public class RoleViewSystemConfigPartitionBrowserItem : RoleViewPartitionBrowserItem
{
    public override EntityType Type => EntityType.Partition;

    /// <summary>
    /// Because this returns the root partition's Guid, the inherited query looks up and filters by
    /// the root partition rather than the system configuration entity.
    /// </summary>
    public override Guid Guid => Guids.RootPartition;

    /// <summary>
    /// Children come from the system configuration's root partitions; any other entity yields none.
    /// </summary>
    protected override List<Guid> ChildPartitions =>
        m_boEntity is IBOSystemConfiguration systemConfig ? systemConfig.RootPartitions : new List<Guid>();

    public RoleViewSystemConfigPartitionBrowserItem(IWorkspace workspace, EntityBrowserPresenter presenter, IBOEntity systemConfig) : base(workspace, presenter, systemConfig)
    {
    }

    /// <summary>
    /// The partition image is used even though the wrapped entity is a system configuration.
    /// </summary>
    public override void UpdateIcon()
    {
        Icon = ImageProvider.GetImageSource(EntityType.Partition.GetSmallImage());
    }
}
