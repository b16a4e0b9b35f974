using Lantedor.Collections.Generic;
using Lantedor.Sentinel.Common.DataSet.EntityQuery;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Threading.Tasks;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Sentinel.Common;
using Lantedor.Platform.Common.Extensions;

namespace Lantedor.Platform.Windows.Controls
{
	/// <summary>
	/// Represents a partition
	/// </summary>
	public class CardholderViewPartitionItem : PartitionViewPartitionBrowserItem
	{
        /// <summary>
        /// Whether the current paging is over credentials instead of cardholders
        /// </summary>
        private bool m_queryCredentials;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="workspace">Workspace to use. Cannot be null.</param>
        /// <param name="presenter">Presenter to use. Cannot be null.</param>
        /// <param name="partition">Entity to manage. Cannot be null.</param>
        public CardholderViewPartitionItem(IWorkspace workspace, EntityBrowserPresenter presenter, IBOEntity partition)
            : base(workspace, presenter, partition)
		{ }

        /// <summary>
        /// Queries the browser's current page.
        /// </summary>
        /// <param name="ct">A cancel cancelControl object</param>
        /// <returns>A list of IDs. Empty list if the query fails or returns no results</returns>
        protected override async Task<HashSet<Guid>> QueryCurrentPageAsync(CancellationToken ct)
        {
            ct.ThrowIfCancellationRequested();

            var results = new HashSet<Guid>(FairGuidComparer.Default);

            // Without an entity, the result is an empty set and CanShowMore keeps its previous
            // value.
            if (m_boEntity == null)
            {
                return new HashSet<Guid>();
            }

            // Child partitions lead only the first cardholder page. After the switch to
            // credentials CurrentPage is 1 again, and the flag keeps them from being added twice.
            if (CurrentPage == 1 && !m_queryCredentials)
            {
                // First page always includes child partitions GUID
                foreach (var guid in ChildPartitions)
                {
                    results.Add(guid);
                }
            }

            var partition = Proxy.EntityManager.GetEntity<IBOPartition>(Guid);
            // If the partition is not loaded, only the child partitions (on page 1) are returned
            // and the paging state is left as it was.
            if (partition == null)
            {
                return results;
            }

            RootEntitiesPageQuery query;
            if (m_queryCredentials)
            {
                query = new CredentialRootEntitiesPageQuery();
            }
            else
            {
                query = new CardholderRootEntitiesPageQuery();
            }

            // Cardholders or credentials are limited to those directly in this partition.
            query.SpecificPartition = Guid;
            query.ValidFlag = ValidFlags.BORemote | ValidFlags.BORead | ValidFlags.BONotDeleted;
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

            // With PageSize 50, 51 results means another page remains and 50 means this is the
            // last one.
            CanShowMore = result != null && result.Results.Count > PageSize;

            // Once cardholders run out, the same call continues with page 1 of the credentials.
            // The nested call sets CanShowMore for them.
            if (!m_queryCredentials && !CanShowMore && Presenter != null && Presenter.Provider != null && Presenter.Provider.EntityTypes.Contains(EntityType.Credential))
            {
                m_queryCredentials = true;
                CurrentPage = 1;
                var credentialResults = await QueryCurrentPageAsync(ct).NoCapture();
                ct.ThrowIfCancellationRequested();
                results.AddRange(credentialResults);
            }

            // Resetting here makes the next query start over with cardholders.
            if (!CanShowMore)
            {
                m_queryCredentials = false;
            }

            // NoCapture left the UI context, so the method returns on the dispatcher thread.
            await this.Dispatcher.SwitchToThread();

            return results;
        }
	}
}
