using Lantedor.AccessControl.Interfaces.AccessManager;
using Lantedor.Sentinel.Common.Interfaces.DeviceExtension;

namespace Lantedor.AccessControl.Extensions.Talrorix.Descriptors
{
    /// <summary>
    /// Capability questions that only need the yes or no: the unit's descriptor is asked and the details of
    /// its answer are dropped. A descriptor that cannot answer supports nothing.
    /// </summary>
    public static class CapabilitySupportExtensions
    {
        public static bool IsSupported(this IUnitCapabilitiesSupport descriptor, UnitCapabilityRequest capability)
            => descriptor.IsSupported(capability, out _);

        /// <summary>A descriptor that does not answer capability questions supports nothing.</summary>
        public static bool IsSupported(this IDeviceExtensionDescriptor descriptor, UnitCapabilityRequest capability)
            => descriptor is IUnitCapabilitiesSupport support && support.IsSupported(capability, out _);
    }
}
