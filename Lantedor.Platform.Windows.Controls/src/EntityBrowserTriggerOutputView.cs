/*
 * Refreshes a flat browser of output behaviours. It clears the current items, queries every output
 * behaviour, prefetches the results, keeps those allowed for the role in OwnerGuid, and inserts
 * them on the dispatcher thread. OwnerGuid must be set before a refresh. If it names no role the
 * entity manager can return, no item is kept and the view ends up empty. Cancellation is checked
 * after each await.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Lantedor.Sentinel.Common.DataSet.EntityQuery;
using Lantedor.Sentinel.Common.Config.Define;
using Lantedor.Sentinel.Common.Interfaces.ReportQuery;
using Lantedor.Synergis.Common;
using Lantedor.Synergis.Common.Config;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Common.Interfaces.Reporting;
using Lantedor.Synergis.Windows.Interfaces;
using Lantedor.Synergis.Windows.Interfaces.EntityBrowser;
using Lantedor.Threading.Tasks;

namespace Lantedor.Platform.Windows.Controls
{
    /// <summary>
    /// User controller (trigger port) Entity Browser View.
    /// </summary>
    public class EntityBrowserTriggerOutputView : EntityBrowserFlatView
    {
        #region Properties
        /// <summary>
        /// Owner guid
        /// </summary>
        public Guid OwnerGuid { get; set; }

        /// <summary>
        /// Return the default entity types to display
        /// </summary>
        public override IEntityTypeCollectionData DefaultEntityTypes { get; } = new EntityTypeCollectionData { { EntityType.OutputBehavior, new byte[0] } };

        #endregion

        #region Methods

        /// <summary>
        /// Refresh the view asynchronously. 
        /// </summary>
        /// <param name="filter">Filter used asynchronous query</param>
        /// <param name="ct">CancellationToken to cancel this asynchronous method</param>     
        public override async Task RefreshAsync(EntityBrowserFilter filter, CancellationToken ct)
        {
            ct.ThrowIfCancellationRequested();
            OnRefreshing();
            // Items are cleared before the query, so a refresh that is cancelled or fails partway
            // leaves the view empty rather than stale.
            ClearItems();
            EntityPageQuery query = CreatePageQuery();
            query.EntityTypes.Add(EntityType.OutputBehavior);
            query.Page = 1;
            query.PageSize = -1; // want all entities
            // Page 1 with PageSize -1 asks for the whole result set in one page, still capped at
            // 10000 entities.
            query.MaxResultsCount = 10000;

            // Called once every query field is set, so it sees the final page, size and type
            // filter.
            OnBeforeQueryLaunched(query);

            var queryResult = await Proxy.EntityManager.EntityQueryAsync(query).NoCapture();
            ct.ThrowIfCancellationRequested();

            // With a null result nothing is inserted, but the cleared view is still reported as
            // refreshed.
            if (queryResult != null)
            {
                List<Guid> lst = queryResult.Results;
                // Loads all listed entities up front so the per-item GetEntity calls below don't
                // each go back to the server.
                await PrefetchEntitiesAsync(lst, ct).NoCapture();
                ct.ThrowIfCancellationRequested();
                var entities = new List<IBOEntity>();
                foreach (Guid item in lst)
                {
                    IBOEntity entity = Proxy.EntityManager.GetEntity<IBOEntity>(item);
                    // The same owner role is looked up again for every item, and each lookup
                    // returns the same result.
                    var controllerUnitClient = Proxy.EntityManager.GetEntity<IBORole>(OwnerGuid);
                    if (entity != null && controllerUnitClient != null)
                    {
                        // When neither the behaviour is federated nor the owner is a federation
                        // role, the behaviour is kept with no owner check. For example, a local
                        // behaviour under a local controller is kept even if another role owns it.
                        if (!entity.IsFederated && controllerUnitClient.RoleType != RoleGuids.SecurityCenterFederation)
                        {
                            entities.Add(entity);
                        }
                        // Behaviours owned by this controller and the two built-in behaviours are
                        // always listed. An entity that passes both tests is added only once.
                        else if (entity.Owners.MasterRole == OwnerGuid ||
                            entity.EntityGuid == Guids.ActiveOutputBehavior ||
                            entity.EntityGuid == Guids.NormalOutputBehavior)
                        {
                            entities.Add(entity);
                        }
                    }
                }

                // InsertQueryResults runs only after switching to the dispatcher thread, because
                // everything before it may run on a pool thread.
                await Dispatcher.SwitchToThread();
                InsertQueryResults(entities);
            }
            OnRefreshed();

        }
        #endregion
    }
}
