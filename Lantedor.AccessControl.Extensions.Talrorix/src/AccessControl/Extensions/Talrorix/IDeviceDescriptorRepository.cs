using Lantedor.AccessControl.Interfaces.Devices;
using Lantedor.Sentinel.Common.Interfaces.DeviceExtension;

namespace Lantedor.AccessControl.Extensions.Talrorix
{
    /// <summary>
    /// The descriptors (configuration) of a Talrorix unit's devices, found by the unique id (href) the unit gives each device.
    /// Each getter answers null for an id the unit does not know.
    /// </summary>
    public interface IDeviceDescriptorRepository
    {
        IInput GetInputDescriptorById(string uniqueId);

        IOutput GetOutputDescriptorById(string uniqueId);

        IReader GetReaderDescriptorById(string uniqueId);

        IInterfaceModuleInfo GetInterfaceModuleDescriptorById(string uniqueId);
    }
}
