/*
 * A browser item for a partition whose children are gathered when it expands. The constructor puts
 * an Empty placeholder in Children, and InternalExpandAsync collects the child partitions together
 * with the logical children the server returns for a query scoped to this partition.
 * SanitizeChildren then drops any child whose hierarchical parent is also in the set, so that the
 * child is reached through that parent. The UniqueIdentifier prefix separates the system partition
 * from the other partitions.
 */
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Sentinel.Common.Config.Define;
using Lantedor.Sentinel.Common.DataSet.EntityQuery;
using Lantedor.Synergis.Common;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Threading.Tasks;
using System;
using Lantedor.Platform.Common.Extensions;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Lantedor.Platform.Windows.Controls
{
    public class LogicalViewPartitionItem : BrowserItem
    {
        #region Properties

        protected virtual List<Guid> ChildPartitions
        {
            get
            {
                var childPartitions = new List<Guid>();
                // Falls back to an empty list when the item's entity is not an IBOPartition.
                if (m_boEntity is IBOPartition partition)
                {
                    childPartitions = partition.ChildPartitions;
                }
                return childPartitions;
            }
        }

        public override bool IsPartition => true;

        protected override string UniqueIdentifier
        {
            get
            {
                string identifier = base.UniqueIdentifier;
                // For a base identifier X this gives " 01 X" for the system partition and " 00 X"
                // for any other, so when compared as strings the system partition comes after
                // every other partition.
                if (Entity.EntityGuid == Guids.SystemPartition)
                {
                    return " 01 " + identifier;
                }
                else
                {
                    return " 00 " + identifier;
                }
            }
        }

        #endregion Properties

        #region Constructor

        public LogicalViewPartitionItem(IWorkspace workspace, EntityBrowserPresenter presenter, IBOEntity partition)
            : base(workspace, presenter, partition)
        {
            Children.Add(Empty);
        }

        #endregion Constructor

        #region Overrides

        protected override async Task<HashSet<Guid>> InternalExpandAsync(System.Threading.CancellationToken ct)
        {
            ct.ThrowIfCancellationRequested();
            // The set removes duplicates between the child partitions and the query results.
            var results = new HashSet<Guid>(FairGuidComparer.Default);
            if (m_boEntity is null)
                return results;

            foreach (var childPartition in ChildPartitions)
            {
                results.Add(childPartition);
            }
            var partition = Proxy.EntityManager.GetEntity<IBOPartition>(Guid);
            // When the entity manager holds no IBOPartition for this GUID, only the child
            // partitions are returned.
            if (partition is null)
                return results;
            var query = new EntityLogicalChildQuery();
            // Artificially add SystemConfiguration to the query data because it is not considered a child by the server.
            query.QueryData = new Dictionary<Guid, EntityGuidQueryData>();
            query.QueryData.Add(Guids.SystemConfiguration, new EntityGuidQueryData(Guids.SystemConfiguration, EntityType.SystemConfiguration, ValidFlags.Initialized));
            // SpecificPartition limits the logical-child query to this item's partition.
            query.SpecificPartition = Guid;

            var response = await Proxy.EntityManager.EntityQueryAsync(query) as Lantedor.Synergis.Common.Interfaces.WFEntityQueryResult;
            ct.ThrowIfCancellationRequested();
            // A response that is null or of another type leaves only the child partitions in the
            // result.
            if (response != null)
            {
                foreach (var child in response.Results)
                {
                    results.Add(child);
                }
            }

            return results;
        }

        protected override void SanitizeChildren(HashSet<Guid> childrenGuids)
        {
            // ToList takes a snapshot, because removing from a HashSet while enumerating it would
            // throw. The order of removal matters: with A the parent of B and B the parent of C,
            // if B is removed before C is checked, C no longer finds its parent and stays in the
            // set.
            foreach (Guid childGuid in childrenGuids.ToList())
            {
                IBOEntity child = Proxy.EntityManager.GetEntity<IBOEntity>(childGuid);
                if (child != null)
                {
                    bool hasParentInChildren = child.HierarchicalParents.Any(p => childrenGuids.Contains(p));

                    if (hasParentInChildren)
                    {
                        childrenGuids.Remove(childGuid);
                    }
                }
            }
        }

        #endregion Overrides
    }
}
