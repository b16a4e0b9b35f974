using Lantedor.AccessControl.Interfaces.Devices;
using Lantedor.Sentinel.Common.Interfaces.DeviceExtension;

namespace Lantedor.AccessControl.Extensions.Talrorix
{
    /// <summary>
    /// The device extensions (live objects) of a Talrorix unit, found by the unique id (href) the unit gives each device.
    /// Each getter answers null for an id the unit does not know.
    /// </summary>
    public interface IDeviceRepository
    {
        InputExtensionBase GetInputById(string uniqueId);

        OutputExtensionBase GetOutputById(string uniqueId);

        ReaderExtensionBase GetReaderById(string uniqueId);

        IInterfaceModuleInfo GetInterfaceModuleById(string uniqueId);
    }
}
