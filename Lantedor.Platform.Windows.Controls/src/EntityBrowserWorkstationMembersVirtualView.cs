using System;
using Lantedor.Synergis.Common;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Sentinel.Common.DataSet.EntityQuery;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Common.Interfaces.Status;

namespace Lantedor.Platform.Windows.Controls
{
    /// <summary>
    /// The EntityBrowserWorkstationMembersVirtualView Class.
    /// </summary>
    public sealed class EntityBrowserWorkstationMembersVirtualView : EntityBrowserVirtualView
    {
        /// <summary>
        /// Gets or sets the workstation.
        /// </summary>
        /// <value>
        /// The workstation.
        /// </value>
        public IBOWorkstation Workstation { get; set; }


        /// <summary>
        /// Combines the EntityBrowserView search criteria and EntityBrowserVirtualView limitation criteria.
        /// </summary>
        /// <param name="query">The query object to be modified.</param>
        public override void OnBeforeSearchQueryLaunched(EntityPageQuery query)
        {
            // Base search criteria are applied first, then the same limits used for the count and
            // the page query.
            base.OnBeforeSearchQueryLaunched(query);
            query.State.StateMustBeOff(States.Non_Exportable);
            // As in FetchCount, the workstation is only excluded when one is set.
            if (Workstation != null)
            {
                query.ExcludedGuids.Add(Workstation.EntityGuid);
            }
        }


        /// <summary>
        ///   Fetches the total amount of items.
        ///   This function is called before <see cref="M:Lantedor.Platform.Windows.Controls.EntityBrowserVirtualView.FetchItemsInRange(System.Int32,System.Int32)" />.
        /// </summary>
        /// <returns>
        ///   The total amount of items.
        /// </returns>
        public override int FetchCount()
        {
            // With no workstation there is nothing to list, so the count is zero and no query is
            // sent.
            if (Workstation == null)
            {
                return 0;
            }

            var query = new WorkstationMembersPageQuery();
            query.EntityTypes.AddRange(EntityTypes);
            if (Filter is { } filter)
            {
                if (!string.IsNullOrEmpty(filter.TextFilter))
                {
                    query.Name = Filter.TextFilter;
                    query.NameSearchMode = StringSearchMode.Partial;
                }

                if (filter.DataSource != null)
                {
                    foreach (var guid in filter.DataSource)
                    {
                        query.EntityGuids.Add(guid);
                    }
                }
            }

            // These limits match CreatePageQuery so the count agrees with the rows fetched later.
            query.State.StateMustBeOff(States.Non_Exportable);
            query.ExcludedGuids.Add(Workstation.EntityGuid);
            query.Workstation = Workstation.EntityGuid;
            // Only the total is wanted; the returned guid list and error are not used.
            query.CountOnly = true;

            var dummy = new System.Collections.Generic.List<Guid>();
            SystemError error = null;
            int result = 0;
            Proxy.EntityManager.EntityQuery(query, ref dummy, ref error, ref result);

            // Add +1 if the search matches the system name
            if (Filter != null && !string.IsNullOrEmpty(Filter.TextFilter))
            {
                var systemName = Proxy.EntityManager.SystemConfiguration.Name;
                {
                    if (!string.IsNullOrEmpty(Filter.TextFilter))
                    {
                        // The system name is not part of the query results, so a text filter
                        // matching it adds one row; for example, 2 matches plus a matching system
                        // name gives 3.
                        if (systemName.ToLower().Contains(Filter.TextFilter.ToLower()))
                        {
                            result++;
                        }
                    }
                }
            }

            // The count is clamped so a negative value is never passed on as a row count.
            if (result < 0)
            {
                result = 0; // We should never get in here but in case of we makes sure that the result cannot be negative.
            }

            return result;
        }


        /// <summary>
        /// Creates the page query.
        /// </summary>
        /// <returns></returns>
        protected override EntityPageQuery CreatePageQuery()
        {
            var query = new WorkstationMembersPageQuery();
            // With no workstation an empty query is returned, with no workstation or type limits.
            if (Workstation == null)
            {
                return query;
            }

            query.EntityTypes.AddRange(EntityTypes);
            query.Workstation = Workstation.EntityGuid;
            query.ValidFlag = ValidFlags.Viewable;
            query.State.StateMustBeOff(States.Non_Exportable);
            query.ExcludedGuids.Add(Workstation.EntityGuid);
            return query;
        }
    }
}
