using Lantedor.AccessControl.Interfaces.AccessManager;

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
    }
}
