namespace Lantedor.Sentinel.DeviceExtension.SMC
{
    using System;
    using System.Collections.Generic;
    using Lantedor.AccessControl.Domain.Interfaces;
    using Lantedor.AccessControl.Extensions.Talrorix.OfflineSynchronization;

    /// <summary>
    /// Device properties as the data model's repositories give them. The repositories hold no device
    /// settings, so there is no property to send.
    /// </summary>
    public sealed class DeviceScannerRepoBased : IDevicePropertiesScanner
    {
        public DeviceScannerRepoBased(IAccessControlDataModelWithRepositories dataModel, Guid unitGuid)
        {
            UnitGuid = unitGuid;
        }

        public Guid UnitGuid { get; }

        public IEnumerable<DeviceCustomPropertyUpdate> GetDeviceCustomProperties() => new List<DeviceCustomPropertyUpdate>();

        public IEnumerable<DevicePropertyUpdate> GetDevicePropertyUpdates() => new List<DevicePropertyUpdate>();
    }
}
