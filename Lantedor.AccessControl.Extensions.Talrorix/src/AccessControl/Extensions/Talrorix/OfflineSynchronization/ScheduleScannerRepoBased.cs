using System;
using System.Collections.Generic;
using System.Linq;
using Lantedor.AccessControl.Domain.Interfaces;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;

namespace Lantedor.AccessControl.Extensions.Talrorix.OfflineSynchronization
{
    /// <summary>
    /// The schedules of the given zones and access rules. The entities are read from the directory behind the data model's custom field value repository,
    /// as the proxy scanner reads them.
    /// </summary>
    public sealed class ScheduleScannerRepoBased : IScheduleScanner
    {
        private readonly IScheduleScanner m_scanner;

        public ScheduleScannerRepoBased(IAccessControlDataModelWithRepositories dataModel, Lantedor.Diagnostics.Logging.ILogger logger, IEnumerable<Door> doors, IEnumerable<Zone> zones, IEnumerable<Elevator> elevators, IEnumerable<Lantedor.Sentinel.DeviceExtension.SMC.Documents.IoZone> ioZones, IEnumerable<Area> areas, IEnumerable<AccessRule> accessRules, ICustomFieldToSynchronizePolicy customFieldsToSync, CustomFieldValueRepository modelFields)
        {
            m_scanner = new ScheduleScanner(modelFields.Proxy, doors, zones, elevators, ioZones, areas, accessRules);
        }

        public IEnumerable<Schedule> GetSchedules() => m_scanner.GetSchedules();
    }
}
