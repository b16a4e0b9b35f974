// Stand-in for the host platform's device subtypes (Lantedor.Synergis.Common.Enumerations.DeviceSubType).
namespace Lantedor.Synergis.Common.Enumerations
{
    public enum DeviceSubType : byte
    {
        None = 0,
        IntrusionOutput,
    }
}
