using System;
using Lantedor.Platform.Common.Extensions;
using System.Threading;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Windows;
using Lantedor.Collections.Generic;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Platform.Windows.Data;
using Lantedor.Sentinel.Common.DataSet.EntityQuery;
using Lantedor.Synergis.Common;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;

namespace Lantedor.Platform.Windows.Controls
{
    /// <summary>
    /// This class represents a browser item for the root system config item.
    /// </summary>
    public class WorkstationsViewSystemConfigBrowserItem : PageBrowserItem
    {
        private readonly bool m_queryIsVisible;

        /// <summary>
        /// Initializes a new instance of the <see cref="WorkstationsViewSystemConfigBrowserItem"/> class.
        /// </summary>
        /// <param name="workspace">The workspace to open items in.</param>
        /// <param name="presenter">The presenter.</param>
        /// <param name="systemConfig">The system configuration.</param>
        /// <param name="queryIsVisible">Indicates whether this item should query its visible children.</param>
        public WorkstationsViewSystemConfigBrowserItem(IWorkspace workspace, EntityBrowserPresenter presenter, IBOEntity systemConfig, bool queryIsVisible)
            : base(workspace, presenter, systemConfig)
        {
            m_queryIsVisible = queryIsVisible;
        }

        /// <summary>
        /// Updates the ToolTipText asynchronously.
        /// </summary>
        /// <returns>A task.</returns>
        public override Task UpdateToolTipTextAsync()
        {
            // SaaS applications get the system name as the tooltip and skip the base asynchronous
            // update.
            if (Application.Current is SaasApplication)
            {
                ToolTipText = RetrieveSystemName(true);
                return Task.CompletedTask;
            }

            return base.UpdateToolTipTextAsync();
        }

        /// <summary>
        /// Performs the expansion of the item.
        /// </summary>
        /// <param name="ct">Cancellation token.</param>
        /// <returns>The IDs of the child workstations.</returns>
        protected override async Task<HashSet<Guid>> InternalExpandAsync(CancellationToken ct)
        {
            ct.ThrowIfCancellationRequested();

            // The user has asked for the children of the system config, let's display only the children matching the visibility filter.
            var childrenIds = new HashSet<Guid>();
            // Only a system configuration root has workstation children; any other entity expands
            // to an empty set.
            if (m_boEntity is not IBOSystemConfiguration)
            {
                return childrenIds;
            }

            RootEntitiesPageQuery query = new WorkstationRootEntitiesPageQuery { QueryIsVisible = m_queryIsVisible };
            // Only identities are requested, so the query returns IDs without full entity data.
            query.ValidFlag = ValidFlags.Identities;

            // A null query result leaves the child set empty instead of failing the expansion.
            if (await Proxy.EntityManager.EntityQueryAsync(query) is { } result)
            {
                childrenIds.AddRange(result.Results);
                ct.ThrowIfCancellationRequested();
            }

            return childrenIds;
        }

        /// <summary>
        /// Queries the current workstations.
        /// </summary>
        /// <param name="ct">Cancellation token.</param>
        /// <returns>Results from the query.</returns>
        protected override async Task<HashSet<Guid>> QueryCurrentPageAsync(CancellationToken ct)
        {
            ct.ThrowIfCancellationRequested();

            // Uses FairGuidComparer so IDs are compared the same way as elsewhere in the paging
            // code.
            var results = new HashSet<Guid>(FairGuidComparer.Default);

            RootEntitiesPageQuery query = new WorkstationRootEntitiesPageQuery { QueryIsVisible = m_queryIsVisible };
            query.ValidFlag = ValidFlags.Identities;
            query.PageSize = PageSize;
            query.Page = CurrentPage;

            var queryResult = await Proxy.EntityManager.EntityQueryAsync(query);
            // Checks for cancellation before the result is applied, so a cancelled page never
            // changes CanShowMore.
            ct.ThrowIfCancellationRequested();
            if (queryResult is not null)
            {
                // More results than PageSize means another page exists. For example, with PageSize
                // 50, 51 results turn on "show more".
                CanShowMore = queryResult.Results.Count > PageSize;
                // Every returned ID is added, including any beyond PageSize.
                results.AddRange(queryResult.Results);
            }

            return results;
        }

        /// <summary>
        /// Retrieves the system name for this system.
        /// </summary>
        /// <returns>The name.</returns>
        protected override string RetrieveName()
        {
            return RetrieveSystemName(false);
        }
    }
}
