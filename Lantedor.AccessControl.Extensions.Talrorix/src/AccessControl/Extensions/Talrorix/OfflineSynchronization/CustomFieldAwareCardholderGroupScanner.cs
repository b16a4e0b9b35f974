using System;
using System.Collections.Generic;
using System.Linq;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;

namespace Lantedor.AccessControl.Extensions.Talrorix.OfflineSynchronization
{
    /// <summary>
    /// The cardholder groups named by the access rules of the given doors' access points (groups a custom
    /// field filter may add beside those the unit's rules bring).
    /// </summary>
    public static class CustomFieldAwareCardholderGroupScanner
    {
        public static IEnumerable<CardholderGroup> GetCardholderGroups(IDatastoreProxy proxy, Lantedor.AccessControl.Extensions.Interfaces.IAccessControlDataModel dataModel, IEnumerable<Door> doors)
        {
            var doorGuids = new HashSet<Guid>(doors.Select(d => d.EntityGuid));
            var rules = new HashSet<Guid>(ProxyEntities.All<IBOAccessPoint>(proxy, EntityType.AccessPoint)
                .Where(ap => doorGuids.Contains(ap.Door))
                .SelectMany(ap => ap.AccessPointRule ?? new List<Guid>()));
            return ProxyEntities.All<IBOCardholderGroup>(proxy, EntityType.CardholderGroup)
                .Where(g => { var related = new List<Guid>(); return g.GetAllRelatedAccessPointRules(ref related) && related.Any(rules.Contains); })
                .Select(g => new CardholderGroup(g.EntityGuid, g.Name))
                .ToList();
        }
    }
}
