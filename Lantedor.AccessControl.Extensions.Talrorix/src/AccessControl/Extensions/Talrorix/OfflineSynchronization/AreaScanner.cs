/*
 * Returns every area entity the proxy holds as an Area value, whatever unit it belongs to.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;

namespace Lantedor.AccessControl.Extensions.Talrorix.OfflineSynchronization
{
    /// <summary>Every area of the directory (areas span units, so the unit keeps them all).</summary>
    public sealed class AreaScanner : IAreaScanner
    {
        private readonly IDatastoreProxy m_proxy;

        public AreaScanner(Lantedor.AccessControl.Extensions.Interfaces.IAccessControlDataModel dataModel, IDatastoreProxy proxy, Lantedor.Diagnostics.Logging.ILogger logger, ICustomFieldToSynchronizePolicy customFieldsToSync)
        {
            m_proxy = proxy;
        }

        public IEnumerable<Area> GetAreas()
            => ProxyEntities.All<IBOArea>(m_proxy, EntityType.Area).Select(a => new Area(a.EntityGuid, a.Name)).ToList();
    }
}
