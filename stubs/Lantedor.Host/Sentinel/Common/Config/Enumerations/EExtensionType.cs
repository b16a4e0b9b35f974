// Stand-in for the host platform's extension kinds. The device extension's code is the 3 its callers
// pass for it (DeviceExtensionManager lookups, ExtensionType.VertX).
namespace Lantedor.Sentinel.Common.Config.Enumerations
{
    public enum EExtensionType : byte
    {
        eDeviceExtension = 3,
    }
}
