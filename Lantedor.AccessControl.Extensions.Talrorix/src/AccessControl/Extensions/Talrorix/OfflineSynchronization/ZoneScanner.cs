/*
 * Maps the zones of one unit, resolved through the proxy, to Zone values with Guid and name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;

namespace Lantedor.AccessControl.Extensions.Talrorix.OfflineSynchronization
{
    /// <summary>The zones of the unit, as the directory has them.</summary>
    public sealed class ZoneScanner : IZoneScanner
    {
        private readonly IDatastoreProxy m_proxy;
        /// <summary>
        /// Kept as given at construction; unlike the unit lookups by Guid elsewhere, it is not
        /// fetched again from the entity manager on each call.
        /// </summary>
        private readonly IBOAccessControlUnit m_unit;

        public ZoneScanner(IDatastoreProxy proxy, IBOAccessControlUnit unit, Lantedor.Diagnostics.Logging.ILogger logger)
        {
            m_proxy = proxy;
            m_unit = unit;
        }

        public IEnumerable<Zone> GetZonesToSync()
            => ProxyEntities.Get<IBOZone>(m_proxy, m_unit.Zones).Select(z => new Zone(z.EntityGuid, z.Name)).ToList();
    }
}
