// Stand-in for the host platform's entity query helpers (Lantedor.Sentinel.Common.DataSet.Helper.EntityQueryHelper).
using System;
using System.Collections.Generic;
using System.Linq;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;

namespace Lantedor.Sentinel.Common.DataSet.Helper
{
    public static class EntityQueryHelper
    {
        /// <summary>
        /// The entity types the user may see: all of them for an administrator, otherwise those the user may display.
        /// </summary>
        public static IEnumerable<EntityType> GetVisibleEntityTypes(bool isAdministrator, ISecurityManager securityManager)
        {
            return Enum.GetValues(typeof(EntityType)).Cast<EntityType>()
                .Where(type => type != EntityType.None)
                .Where(type => isAdministrator || (securityManager != null && securityManager.AreAccessLevelsOnLoggedOnUserSufficient(EntityAccessLevel.Display, type)))
                .ToList();
        }
    }
}
