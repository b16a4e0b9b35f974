/*
 * Data contract describing one display adapter: its name, monitor names, hardware type,
 * acceleration support, driver version and CUDA device id. Only the constructor sets most
 * properties. MonitorsName and Image stay publicly settable, and Image is left null until it is
 * assigned.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Lantedor.Media.Common.Hardware
{
    [DataContract]
    public class HardwareInformation
    {
        [DataMember] public string Name { get; private set; }

        [DataMember] public List<string> MonitorsName { get; set; }

        [DataMember] public HardwareType Hardware { get; private set; }

        [DataMember] public string Image { get; set; }

        [DataMember] public bool IsHardwareAccelerationSupported { get; private set; }

        [DataMember] public string DriverVersion { get; private set; }

        [DataMember] public CudaDevice DeviceId { get; private set; }

        public HardwareInformation(string name, List<string> monitorsName, HardwareType hardwareType, bool isHardwareAccelerationSupported, string driverVersion, CudaDevice deviceId)
        {
            Name = name;
            MonitorsName = monitorsName;
            Hardware = hardwareType;
            IsHardwareAccelerationSupported = isHardwareAccelerationSupported;
            DriverVersion = driverVersion;
            DeviceId = deviceId;
        }
    }
}
