// Stand-in for the host platform's yes-or-no capability question (the details of the answer dropped).
namespace Lantedor.AccessControl.Interfaces.AccessManager
{
    public static class UnitCapabilitiesSupportExtensions
    {
        public static bool IsSupported(this IUnitCapabilitiesSupport support, UnitCapabilityRequest capability)
            => support.IsSupported(capability, out _);
    }
}
