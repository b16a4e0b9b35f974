// Stand-in for the host platform's state of an access point's device.

namespace Lantedor.Synergis.Common.Config.Enumerations
{
    public enum DeviceState
    {
        None = 0,
        Lock,
        Momentary,
    }
}
