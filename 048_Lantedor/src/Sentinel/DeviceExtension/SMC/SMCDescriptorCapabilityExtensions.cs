using Lantedor.AccessControl.Interfaces.AccessManager;

namespace Lantedor.Sentinel.DeviceExtension.SMC
{
    /// <summary>
    /// The yes-or-no capability question on the SMC descriptor itself (it is both a unit descriptor and a
    /// capability source, so this picks its own answer).
    /// </summary>
    public static class SMCDescriptorCapabilityExtensions
    {
        public static bool IsSupported(this SMCDescriptor descriptor, UnitCapabilityRequest capability)
            => descriptor.IsSupported(capability, out _);
    }
}
