/*
 * Pages through the members of one partition in virtual mode. The Partition property must be set
 * for results: without it FetchCount returns 0, CreatePageQuery returns a bare query, and
 * OnBeforeSearchQueryLaunched only hides deleted entities. With a partition set, the queries built
 * here exclude deleted entities and the partition itself. FetchCount runs a count-only query that
 * carries the same text and data source filter. ApplyBasicQueryInfo adds entity types, custom
 * event types, role external system types and owner types to a page query.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Lantedor.Sentinel.Common.DataSet.EntityQuery;
using Lantedor.Sentinel.Common.Interfaces.ReportQuery;
using Lantedor.Synergis.Common;
using Lantedor.Synergis.Common.Config;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Sentinel.Common.Config.Define;
using Lantedor.Extensions;

namespace Lantedor.Platform.Windows.Controls
{
    /// <summary>
    /// Virtual mode browser view for Partition Membership assignment
    /// </summary>
    public sealed class EntityBrowserPartitionMembersVirtualView : EntityBrowserVirtualView
    {
        /// <summary>
        /// Gets or sets the current partition on which this Virtual Browser is working with.
        /// </summary>
        public IBOPartition Partition { get; set; } = null;

        /// <summary>
        /// Allows you to modify the query before it is launched on the server.
        /// </summary>
        /// <param name="query">The page query about to be launched on the server</param>
        public override void OnBeforeSearchQueryLaunched(EntityPageQuery query)
        {
            // The base adjusts the query first; the restrictions below are applied on top of it.
            base.OnBeforeSearchQueryLaunched(query);

            // Hides deleted entities and, when a partition is set, restricts results to it.
            query.State.StateMustBeOff(States.Deleted);
            if (Partition == null)
            {
                return;
            }

            // Narrows the search to this single partition.
            query.Partition = Partition.EntityGuid.ObjectToList();

            //Remove the partition itself from the search.
            query.ExcludedGuids.Add(Partition.EntityGuid);
        }

        /// <summary>
        /// Returns the count of items
        /// </summary>
        public override int FetchCount()
        {
            if (Partition == null)
            {
                return 0;
            }

            var query = new PartitionMembersPageQuery();
            query.EntityTypes.AddRange(EntityTypes);

            if (Filter != null)
            {
                // A text filter becomes a contains match on the entity name.
                if (!string.IsNullOrEmpty(Filter.TextFilter))
                {
                    query.Name = Filter.TextFilter;
                    query.NameSearchMode = StringSearchMode.Contains;
                }

                if (Filter.DataSource != null)
                {
                    // A data source restricts the count to the listed entity guids.
                    foreach (var guid in Filter.DataSource)
                    {
                        query.EntityGuids.Add(guid);
                    }
                }
            }

            query.State.StateMustBeOff(States.Deleted);

            //Remove the partition itself from the search.
            query.ExcludedGuids.Add(Partition.EntityGuid);

            query.Partition = Partition.EntityGuid;
            // Asks the server only for ResultCount instead of the matching rows.
            query.CountOnly = true;

            var result = Proxy.EntityManager.ExecuteEntityQuery(query);
            var count = result.ResultCount;

            // With a text filter, one is added to the count when the system configuration's name
            // contains the filter text, ignoring case. Example: filter "main" and name "Main
            // Server" turn a server count of 4 into 5.
            if (Filter != null && !string.IsNullOrEmpty(Filter.TextFilter))
            {
                var partitionName = Proxy.EntityManager.SystemConfiguration.Name;
                var filterText = Filter.TextFilter;
                if (!string.IsNullOrEmpty(filterText) && partitionName.ToLower().Contains(filterText.ToLower()))
                {
                    count++;
                }
            }

            // A negative ResultCount is returned as zero.
            if (count < 0)
            {
                count = 0;
            }

            return count;
        }

        protected override EntityPageQuery CreatePageQuery()
        {
            var pageSearchQuery = new PartitionMembersPageQuery();

            if (Partition == null)
            {
                return pageSearchQuery;
            }

            pageSearchQuery.EntityTypes.AddRange(EntityTypes);
            pageSearchQuery.Partition = Partition.EntityGuid;
            // Each page row is fetched with its basic data, partition reference and path.
            pageSearchQuery.ValidFlag = ValidFlags.Basic | ValidFlags.PartitionReference | ValidFlags.PathTo;
            pageSearchQuery.State.StateMustBeOff(States.Deleted);

            //Remove the partition itself from the search.
            pageSearchQuery.ExcludedGuids.Add(Partition.EntityGuid);

            return pageSearchQuery;
        }

        protected override void ApplyBasicQueryInfo(EntityPageQuery pageQuery, IEntityTypeCollectionData entityTypes)
        {
            pageQuery.EntityTypes.AddRange(entityTypes);

            // Custom types are copied only when custom events are among the requested types.
            if (pageQuery.EntityTypes.Contains(EntityType.CustomEvent))
            {
                pageQuery.CustomTypes.AddRange(entityTypes.CustomTypes);
            }

            if (pageQuery.EntityTypes.Contains(EntityType.Role))
            {
                var roleTypes = new List<Guid>();
                // Role types are read from the view's EntityTypes, not from the entityTypes
                // argument. Each one adds a Role entry whose byte is the external system type of
                // that role, for example a role mapping to CloudManager adds Role with the single
                // byte (byte)CloudManager.
                if (EntityTypes.RoleTypes.Any())
                {
                    roleTypes = EntityTypes.RoleTypes.ToList();
                }
                foreach (var roleType in roleTypes)
                {
                    pageQuery.EntityTypes.Add(EntityType.Role, new[] { (byte)RoleGuids.GetExternalSystemType(roleType) });
                }
            }

            // Owner types are set only when present; otherwise the query keeps its existing
            // EntityExternalSystemTypes.
            if (EntityOwnerTypes != null)
            {
                pageQuery.EntityExternalSystemTypes = EntityOwnerTypes;
            }
        }
    }
}
