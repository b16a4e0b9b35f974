/*
 * Pages the entities under a system configuration node in a cardholder-oriented entity browser.
 * Each call queries one page of cardholders, or cardholder groups only, and once those run out it
 * continues with credentials if the browser's provider lists that type. The private flag
 * m_queryCredentials carries which kind is being paged from one call to the next, together with
 * the inherited CurrentPage and CanShowMore. Queries are awaited without capturing context, and
 * the method switches back to the item's dispatcher before returning. In a SaaS application the
 * tooltip and the name both come from RetrieveSystemName, called with true and false respectively.
 */
using Lantedor.Collections.Generic;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Platform.Windows.Data;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Threading.Tasks;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using Lantedor.Platform.Common.Extensions;

namespace Lantedor.Platform.Windows.Controls
{
    public sealed class CardholderViewSystemConfigBrowserItem : PageBrowserItem
    {
        /// <summary>
        /// Whether the current paging is over credentials instead of cardholders
        /// </summary>
        private bool m_queryCredentials;

        /// <summary>
        /// Initializes a new instance of the <see cref="CardholderViewSystemConfigBrowserItem"/> class.
        /// </summary>
        /// <param name="workspace">Iworkspace instance</param>
        /// <param name="presenter">Browser presenter</param>
        /// <param name="entity">BOEntity instance</param>
        public CardholderViewSystemConfigBrowserItem(IWorkspace workspace, EntityBrowserPresenter presenter, IBOEntity entity)
            : base(workspace, presenter, entity)
        {
        }

        public override Task UpdateToolTipTextAsync()
        {
            // In a SaasApplication the tooltip is set synchronously from the system name, and the
            // base tooltip logic is skipped.
            if (Application.Current is SaasApplication)
            {
                ToolTipText = RetrieveSystemName(true);
                return Task.CompletedTask;
            }
            return base.UpdateToolTipTextAsync();
        }

        /// <summary>
        /// Queries the browser's current page.
        /// </summary>
        /// <param name="ct">A cancel cancelControl object</param>
        /// <returns>A list of IDs. Empty list if the query fails or returns no results</returns>
        protected override async Task<HashSet<Guid>> QueryCurrentPageAsync(CancellationToken ct)
        {
            ct.ThrowIfCancellationRequested();

            var results = new HashSet<Guid>(FairGuidComparer.Default);

            // Without an entity, presenter or provider, no query runs and an empty set is
            // returned, still after switching to the dispatcher.
            if (m_boEntity != null && Presenter != null && Presenter.Provider != null)
            {
                Sentinel.Common.DataSet.EntityQuery.RootEntitiesPageQuery query;
                if (m_queryCredentials)
                {
                    query = new Sentinel.Common.DataSet.EntityQuery.CredentialRootEntitiesPageQuery();
                }
                else
                {
                    var temp = new Sentinel.Common.DataSet.EntityQuery.CardholderRootEntitiesPageQuery();
                    // Only groups are asked for when the provider does not include the Cardholder
                    // type; CanEscort stays null unless the provider is an
                    // EntityBrowserCardholderView.
                    temp.ReturnOnlyGroups = !Presenter.Provider.EntityTypes.Contains(Synergis.Common.Enumerations.EntityType.Cardholder);
                    temp.CanEscort = (Presenter.Provider as EntityBrowserCardholderView)?.CanEscort;
                    query = temp;
                }

                if (!Presenter.AllowSynchronizedEntities)
                {
                    query.State.StateMustBeOff(Synergis.Common.Enumerations.States.CardholderSynchronized);
                }

                query.ValidFlag = Synergis.Common.Enumerations.ValidFlags.BORemote | Synergis.Common.Enumerations.ValidFlags.BORead | Synergis.Common.Enumerations.ValidFlags.BONotDeleted;
                query.PageSize = PageSize;
                query.Page = CurrentPage;

                var result = await Proxy.EntityManager.EntityQueryAsync(query).NoCapture();
                ct.ThrowIfCancellationRequested();
                if (result != null)
                {
                    foreach (var guid in result.Results)
                    {
                        results.Add(guid);
                    }
                }

                // More pages are reported only when the result holds more than PageSize entries; a
                // null result ends paging.
                CanShowMore = result != null && result.Results.Count > PageSize;

                // When cardholders are exhausted, the first credential page is fetched by a
                // recursive call, which sees the flag set and builds a credential query; its
                // CanShowMore replaces this one. For example, a last cardholder page of 3 results
                // plus more than PageSize credentials gives a combined set, CanShowMore true, and
                // the flag stays true so later pages stay on credentials.
                if (!m_queryCredentials && !CanShowMore && Presenter.Provider.EntityTypes.Contains(Synergis.Common.Enumerations.EntityType.Credential))
                {
                    m_queryCredentials = true;
                    CurrentPage = 1;
                    var credentialResults = await QueryCurrentPageAsync(ct).NoCapture();
                    ct.ThrowIfCancellationRequested();
                    results.AddRange(credentialResults);
                }

                // Once nothing more remains, the flag resets so a later query starts again with
                // cardholders.
                if (CanShowMore == false)
                {
                    m_queryCredentials = false;
                }
            }

            // Resumes on the item's dispatcher thread, since the earlier awaits used NoCapture.
            await this.Dispatcher.SwitchToThread();

            return results;
        }

        /// <summary>
        /// Gets the system's name.
        /// </summary>
        /// <returns>System name</returns>
        protected override string RetrieveName() => RetrieveSystemName(false);
    }
}
