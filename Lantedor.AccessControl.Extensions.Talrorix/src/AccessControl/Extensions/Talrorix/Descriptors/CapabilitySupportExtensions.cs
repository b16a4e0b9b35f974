using Lantedor.AccessControl.Interfaces.AccessManager;

namespace Lantedor.AccessControl.Extensions.Talrorix.Descriptors
{
    /// <summary>
    /// Capability questions that only need the yes or no: the unit's descriptor is asked and the details of
    /// its answer are dropped. A descriptor that cannot answer capability questions supports nothing.
    /// </summary>
    public static class CapabilitySupportExtensions
    {
        public static bool IsSupported<TDescriptor>(this TDescriptor descriptor, UnitCapabilityRequest capability)
            where TDescriptor : class
            => descriptor is IUnitCapabilitiesSupport support && support.IsSupported(capability, out _);
    }
}
