/*
 * Decides whether an area lies under a federation more than one level up by walking its
 * hierarchical parents. Each parent, and that parent's federation logical parent, is checked for
 * the federated directory flag, and the first match returns true. Parents are prefetched in one
 * batch, then read one at a time from the entity manager.
 */
using Lantedor.Directory.Proxy.Helpers;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using System;

namespace Lantedor.Platform.Windows.Controls.DisplayHelper;

public static class FederationHierarchyHelper
{
    public static bool IsMultiLevelFederation(IBOArea boArea, IDatastoreProxy proxy)
    {
        if (boArea == null)
        {
            // A null area has no parents to walk, so it counts as not multi-level.
            return false;
        }

        // Prefetch all hierarchical parents before they are fetched one by one in the loop below.
        PrefetchHelper.PrefetchEntitiesStandard(proxy, boArea.HierarchicalParents, ValidFlags.StandardFields | ValidFlags.Location);

        foreach (Guid parentGuid in boArea.HierarchicalParents)
        {
            var parentArea = proxy.EntityManager.GetEntity<IBOArea>(parentGuid);
            // Parents the entity manager cannot return are skipped, not treated as a failure.
            if (parentArea != null)
            {
                if (parentArea.IsFederatedDirectory)
                {
                    return true;
                }

                Guid parentOfParent = parentArea.FederationLogicalParent;

                IBOArea logicalParentArea = proxy.EntityManager.GetEntity<IBOArea>(parentOfParent);
                if (logicalParentArea != null && logicalParentArea.IsFederatedDirectory)
                {
                    return true;
                }
            }
        }

        return false;
    }
}
