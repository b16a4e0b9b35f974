namespace Lantedor.Platform.Windows.Controls
{
    using Lantedor.Collections.Generic;
    using Lantedor.Epsilon.Common.Interfaces.Workspace;
    using Lantedor.Platform.Common.Extensions;
    using Lantedor.Platform.Common;
    using Lantedor.Platform.Windows.Data;
    using Lantedor.Sentinel.Common;
    using Lantedor.Sentinel.Common.DataSet.EntityQuery;
    using Lantedor.Sentinel.Common.Interfaces.DatastoreProxy;
    using Lantedor.Sentinel.Common.Interfaces.ReportQuery;
    using Lantedor.Sentinel.Resources;
    using Lantedor.Synergis.Common;
    using Lantedor.Synergis.Common.Config;
    using Lantedor.Synergis.Common.Enumerations;
    using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
    using System;
    using System.Collections.Generic;
    using System.Security.Cryptography;
    using System.Threading;
    using System.Threading.Tasks;

    /// <summary>
    /// Represents a server browser item used in the users view for the "All systems" partition.
    /// </summary>
    public sealed class UsersViewSystemConfigBrowserItem : PageBrowserItem
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="UsersViewSystemConfigBrowserItem" /> class.
        /// </summary>
        /// <param name="workspace">The workspace.</param>
        /// <param name="presenter">The browser presenter.</param>
        /// <param name="entity">The entity.</param>
        public UsersViewSystemConfigBrowserItem(IWorkspace workspace, EntityBrowserPresenter presenter, IBOEntity entity) :
            base(workspace, presenter, entity)
        {
        }

        /// <inheritdoc />
        public override Task UpdateToolTipTextAsync()
        {
            // In SaaS environments, all users are attached to the SystemConfig.
            // Setting the system name when on Saas
            if (System.Windows.Application.Current is SaasApplication)
            {
                // In SaaS every user hangs off the SystemConfig, so the tooltip is the system
                // name, set synchronously, and the base tooltip logic is skipped.
                ToolTipText = RetrieveSystemName(true);
                return Task.CompletedTask;
            }
            // Outside SaaS the base tooltip behaviour applies unchanged.
            return base.UpdateToolTipTextAsync();
        }

        /// <inheritdoc />
        protected override async Task<HashSet<Guid>> QueryCurrentPageAsync(CancellationToken ct)
        {
            // Bail out before issuing a query for a page nobody is waiting for.
            ct.ThrowIfCancellationRequested();

            // A set, so a Guid returned twice is listed once.
            var results = new HashSet<Guid>(FairGuidComparer.Default);
            var query = new UserRootEntitiesPageQuery
            {
                ValidFlag = ValidFlags.Valid,
                PageSize = PageSize,
                Page = CurrentPage
            };
            var result = await Proxy.EntityManager.EntityQueryAsync(query);
            // Checked again after the await so a cancelled page load never returns its results.
            ct.ThrowIfCancellationRequested();

            // A null result leaves CanShowMore at its previous value and yields an empty page.
            if (result != null)
            {
                // do this before resetting the children collection to avoid an UI flickering
                CanShowMore = result.Results.Count > PageSize;
                results.AddRange(result.Results);
            }

            return results;
        }

        protected override string RetrieveName()
        {
            // The displayed name uses the false variant; the SaaS tooltip uses the true one.
            return RetrieveSystemName(false);
        }
    }
}
