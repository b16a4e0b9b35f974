/*
 * Collects the access rules attached to a fixed set of access points, by reading each access point
 * from the proxy and resolving its rule Guids.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;

namespace Lantedor.AccessControl.Extensions.Talrorix.OfflineSynchronization
{
    /// <summary>The access rules that apply at the given access points of the unit.</summary>
    public sealed class AccessRuleScanner : IAccessRuleScanner
    {
        private readonly IDatastoreProxy m_proxy;
        private readonly IReadOnlyList<Guid> m_accessPoints;

        public AccessRuleScanner(IDatastoreProxy proxy, IEnumerable<Guid> accessPoints, Lantedor.AccessControl.Extensions.Interfaces.IAccessControlDataModel dm, ICustomFieldToSynchronizePolicy customFieldsToSync)
        {
            m_proxy = proxy;
            // Copied at construction, so later changes to the caller's sequence do not change what
            // is scanned.
            m_accessPoints = accessPoints.ToList();
        }

        /// <summary>
        /// Access point A with rules R1 and R2, plus B with R2, gives R1 and R2 once each after
        /// Distinct; a rule Guid the entity manager cannot resolve is dropped.
        /// </summary>
        public IEnumerable<AccessRule> GetAccessRules()
            => ProxyEntities.Get<IBOAccessPoint>(m_proxy, m_accessPoints)
                .SelectMany(ap => ap.AccessPointRule ?? new List<Guid>())
                .Distinct()
                .Select(g => m_proxy.EntityManager.GetEntity<IBOAccessPointRule>(g))
                .Where(r => r != null)
                .Select(r => new AccessRule(r.EntityGuid, r.Name))
                .ToList();
    }
}
