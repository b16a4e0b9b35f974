/*
 * Returns every visitor entity the proxy holds as a VisitorDelegation with its Guid and name,
 * without filtering by unit.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;

namespace Lantedor.AccessControl.Extensions.Talrorix.OfflineSynchronization
{
    /// <summary>The visitors of the directory whose delegation the unit applies.</summary>
    public sealed class VisitorDelegationScanner : IVisitorDelegationScanner
    {
        private readonly IDatastoreProxy m_proxy;

        public VisitorDelegationScanner(IDatastoreProxy proxy, Lantedor.Diagnostics.Logging.ILogger logger)
        {
            m_proxy = proxy;
        }

        public IEnumerable<VisitorDelegation> GetVisitorDelegations()
            => ProxyEntities.All<IBOEntity>(m_proxy, EntityType.Visitor).Select(v => new VisitorDelegation(v.EntityGuid, v.Name)).ToList();
    }
}
