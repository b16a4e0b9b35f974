/*
 * Builds the page query for a credential browser that lists only unassigned, non-expired
 * credentials. The query asks for a small set of fields and excludes the view's excluded entities.
 * When that exclusion list is long, the query may keep only the default system GUIDs from it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Lantedor.Sentinel.Common.Config.Define;
using Lantedor.Sentinel.Common.DataSet.EntityQuery;
using Lantedor.Synergis.Common;
using Lantedor.Synergis.Common.Config;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs;
using Lantedor.Synergis.Common.Interfaces.EntityBrowser;
using Lantedor.Synergis.Windows.Interfaces;
using Lantedor.Synergis.Windows.Interfaces.EntityBrowser;

namespace Lantedor.Platform.Windows.Controls
{
    /// <summary>
    /// Credentials browser that filter credentials unassigned to an access rule
    /// </summary>
    public class EntityBrowserUnassignedCredentialView : EntityBrowserVirtualView
    {
        /// <summary>
        /// Create a default page query to be used by an entity browser view
        /// </summary>
        /// <returns>The page query</returns>
        protected override EntityPageQuery CreatePageQuery()
        {
            var query = new CredentialPageQuery
            {
                Assigned = false,
                ValidFlag = ValidFlags.PartitionGuid |
                            ValidFlags.EntityType |
                            ValidFlags.FriendlyName |
                            ValidFlags.Description |
                            ValidFlags.Icon,
            };

            query.State.StateMustBeOff(States.Expired);

            const int kMaxItem = 1000;
            bool bTooManyCameras = false;
            // A null ExcludedEntities is treated as an empty exclusion list.
            var lstExcludedGUIDs = ExcludedEntities == null ? new List<Guid>() : ExcludedEntities.ToList();
            var lstExcludedGUIDsWithExpanded = new List<Guid>();
            // With 1000 or fewer exclusions, the full list is sent unchanged.
            if (lstExcludedGUIDs.Count > kMaxItem)
            {
                foreach (Guid item in lstExcludedGUIDs)
                {
                    if (Guids.IsDefaultSystemGuid(item))
                    {
                        lstExcludedGUIDsWithExpanded.Add(item);
                    }
                    
                }
                // Example: 1500 exclusions with 20 system GUIDs leaves 1480 others, which is over
                // 1000, so only the 20 are sent. With 1005 exclusions and 10 system GUIDs, 995
                // others remain, so all 1005 are sent.
                if ((lstExcludedGUIDs.Count - lstExcludedGUIDsWithExpanded.Count) > kMaxItem)
                {
                    bTooManyCameras = true;
                }
            }

            query.ExcludedGuids = bTooManyCameras ? lstExcludedGUIDsWithExpanded : lstExcludedGUIDs; 
            ApplyQueryStates(query);

            return query;
        }
    }
}
