using System;
using System.Collections.Generic;
using System.Linq;
using Lantedor.AccessControl.Domain.Interfaces;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;

namespace Lantedor.AccessControl.Extensions.Talrorix.OfflineSynchronization
{
    /// <summary>
    /// The areas the unit keeps (all areas). The entities are read from the directory behind the data model's custom field value repository,
    /// as the proxy scanner reads them.
    /// </summary>
    public sealed class AreaScannerRepositoryBased : IAreaScanner
    {
        private readonly IAreaScanner m_scanner;

        public AreaScannerRepositoryBased(IAccessControlDataModelWithRepositories dataModel, Lantedor.Diagnostics.Logging.ILogger logger, ICustomFieldToSynchronizePolicy customFieldsToSync, CustomFieldValueRepository modelFields, System.Threading.CancellationToken token)
        {
            m_scanner = new AreaScanner(dataModel, modelFields.Proxy, logger, customFieldsToSync);
        }

        public IEnumerable<Area> GetAreas() => m_scanner.GetAreas();
    }
}
