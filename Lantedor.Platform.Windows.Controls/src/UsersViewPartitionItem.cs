namespace Lantedor.Platform.Windows.Controls
{
    using Lantedor.Collections.Generic;
    using Lantedor.Epsilon.Common.Interfaces.Workspace;
    using Lantedor.Platform.Common.Extensions;
    using Lantedor.Sentinel.Common;
    using Lantedor.Sentinel.Common.DataSet.EntityQuery;
    using Lantedor.Sentinel.Common.Interfaces.ReportQuery;
    using Lantedor.Synergis.Common;
    using Lantedor.Synergis.Common.Config;
    using Lantedor.Synergis.Common.Enumerations;
    using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
    using System;
    using System.Collections.Generic;
    using System.Threading;
    using System.Threading.Tasks;

    /// <summary>
    /// Represents a server browser item used in the users view for entities of type "partition".
    /// </summary>
    public class UsersViewPartitionItem : PartitionViewPartitionBrowserItem
    {
        #region Properties

        /// <inheritdoc />
        public override ValidFlags MonitoredValidFlags => base.MonitoredValidFlags | ValidFlags.IsUsr;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="UsersViewPartitionItem" /> class.
        /// </summary>
        /// <param name="workspace">The workspace.</param>
        /// <param name="presenter">The browser presenter.</param>
        /// <param name="partition">The entity.</param>
        public UsersViewPartitionItem(IWorkspace workspace, EntityBrowserPresenter presenter, IBOEntity partition) :
            base(workspace, presenter, partition)
        {
        }

        #endregion

        #region Methods

        /// <inheritdoc />
        protected override async Task<HashSet<Guid>> QueryCurrentPageAsync(CancellationToken ct)
        {
            // Bail out before any work when the load is already cancelled.
            ct.ThrowIfCancellationRequested();

            // A set, so a Guid that is both a child partition and a query result appears once.
            var results = new HashSet<Guid>(FairGuidComparer.Default);

            // With no backing entity there is nothing to list, and no query is issued.
            if (m_boEntity == null)
            {
                return results;
            }

            // On the first page, add all child partitions.
            if (CurrentPage == 1)
            {
                // Child partitions are added only on page 1, so they show once, ahead of the
                // users, rather than on every page.
                foreach (var childPartitionGuid in ChildPartitions)
                {
                    results.Add(childPartitionGuid);
                }
            }

            var parentPartition = Proxy.EntityManager.GetEntity<IBOPartition>(Guid);

            // If this partition cannot be resolved, only the child partitions from page 1 are
            // returned and users are not queried.
            if (parentPartition == null)
            {
                return results;
            }

            // Scoped to this item's Guid, so only users of this partition are paged.
            var query = new UserRootEntitiesPageQuery
            {
                SpecificPartition = Guid,
                ValidFlag = ValidFlags.Valid,
                PageSize = PageSize,
                Page = CurrentPage
            };

            var result = await Proxy.EntityManager.EntityQueryAsync(query);
            // Checked after the await so a cancelled load does not return stale users.
            ct.ThrowIfCancellationRequested();

            // A null result keeps the previous CanShowMore and returns only what was gathered so
            // far.
            if (result != null)
            {
                // do this before resetting the children collection to avoid an UI flickering
                CanShowMore = result.Results.Count > PageSize;

                foreach (var userGuid in result.Results)
                {
                    results.Add(userGuid);
                }
            }

            return results;
        }

        #endregion
    }
}
