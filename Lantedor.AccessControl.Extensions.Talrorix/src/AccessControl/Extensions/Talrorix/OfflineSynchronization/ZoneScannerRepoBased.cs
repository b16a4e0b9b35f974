using System;
using System.Collections.Generic;
using System.Linq;
using Lantedor.AccessControl.Domain.Interfaces;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;

namespace Lantedor.AccessControl.Extensions.Talrorix.OfflineSynchronization
{
    /// <summary>
    /// The zones of the unit. The entities are read from the directory behind the data model's custom field value repository,
    /// as the proxy scanner reads them.
    /// </summary>
    public sealed class ZoneScannerRepoBased : IZoneScanner
    {
        private readonly IZoneScanner m_scanner;

        public ZoneScannerRepoBased(IAccessControlDataModelWithRepositories dataModel, Lantedor.Diagnostics.Logging.ILogger logger, Guid unitGuid, ICustomFieldToSynchronizePolicy customFieldToSyncPolicy, CustomFieldValueRepository modelFields)
        {
            m_scanner = new ZoneScanner(modelFields.Proxy, modelFields.Proxy.EntityManager.GetEntity<IBOAccessControlUnit>(unitGuid), logger);
        }

        public IEnumerable<Zone> GetZonesToSync() => m_scanner.GetZonesToSync();
    }
}
