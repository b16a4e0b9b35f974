using System.Collections.Generic;

namespace Lantedor.AccessControl.Extensions.Talrorix.OfflineSynchronization
{
    /// <summary>
    /// Reads the properties and custom-field values of the unit's devices; both sequences are empty, never null, when there is nothing to send.
    /// </summary>
    public interface IDevicePropertiesScanner
    {
        IEnumerable<DeviceCustomPropertyUpdate> GetDeviceCustomProperties();

        IEnumerable<DevicePropertyUpdate> GetDevicePropertyUpdates();
    }
}
