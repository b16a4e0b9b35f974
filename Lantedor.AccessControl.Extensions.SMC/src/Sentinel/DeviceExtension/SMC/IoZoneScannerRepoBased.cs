/*
 * Adapts IoZoneScanner to construction from the data model. It builds an inner scanner on the
 * datastore proxy of the custom field value repository, passing no unit so the inner scanner loads
 * it by unitGuid, and forwards every request to it.
 */
namespace Lantedor.Sentinel.DeviceExtension.SMC
{
    using System;
    using Lantedor.AccessControl.Domain.Interfaces;
    using Lantedor.AccessControl.Extensions.Talrorix;
    using Lantedor.AccessControl.Extensions.Talrorix.OfflineSynchronization;
    using Lantedor.Sentinel.DeviceExtension.SMC.Documents;
    using Lantedor.Sentinel.DeviceExtension.SMC.Manager.Interfaces;

    /// <summary>The unit's I/O zones read from the directory behind the data model's custom field value repository.</summary>
    public sealed class IoZoneScannerRepoBased : IIoZoneScanner
    {
        private readonly IoZoneScanner m_scanner;

        public IoZoneScannerRepoBased(IAccessControlDataModelWithRepositories dataModel, Lantedor.Diagnostics.Logging.ILogger logger, Guid unitGuid,
            ICustomFieldToSynchronizePolicy customFieldToSyncPolicy, CustomFieldValueRepository modelFields)
        {
            m_scanner = new IoZoneScanner(modelFields.Proxy, null, new SynchronizationDataSource(unitGuid, modelFields.Proxy));
        }

        /// <summary>
        /// Each call reads the directory again through the inner scanner.
        /// </summary>
        public IoZonePatch GetIoZonesToSync() => m_scanner.GetIoZonesToSync();
    }
}
