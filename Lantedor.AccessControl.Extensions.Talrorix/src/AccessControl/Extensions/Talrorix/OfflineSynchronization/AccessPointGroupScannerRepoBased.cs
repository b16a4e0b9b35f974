using System;
using System.Collections.Generic;
using System.Linq;
using Lantedor.AccessControl.Domain.Interfaces;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;

namespace Lantedor.AccessControl.Extensions.Talrorix.OfflineSynchronization
{
    /// <summary>
    /// The unit's doors, elevators and access points. The entities are read from the directory behind the data model's custom field value repository,
    /// as the proxy scanner reads them.
    /// </summary>
    public sealed class AccessPointGroupScannerRepoBased : IAccessPointGroupScanner
    {
        private readonly IAccessPointGroupScanner m_scanner;

        public AccessPointGroupScannerRepoBased(IAccessControlDataModelWithRepositories dataModel, Lantedor.Diagnostics.Logging.ILogger logger, Guid unitGuid, ICustomFieldToSynchronizePolicy customFieldToSyncPolicy, CustomFieldValueRepository modelFields)
        {
            m_scanner = new AccessPointGroupScanner(dataModel, null, modelFields.Proxy, logger, unitGuid, customFieldToSyncPolicy);
        }

        public IEnumerable<Door> GetDoors() => m_scanner.GetDoors();
        public IEnumerable<Elevator> GetElevators() => m_scanner.GetElevators();
        public IEnumerable<Guid> GetAccessPoints() => m_scanner.GetAccessPoints();
        public IEnumerable<Guid> GetEntitiesFromCustomFieldValues() => m_scanner.GetEntitiesFromCustomFieldValues();
    }
}
