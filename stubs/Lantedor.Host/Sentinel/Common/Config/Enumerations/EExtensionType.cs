// Stand-in for the host platform's kinds of unit extension (the numbers are the tree's own).
namespace Lantedor.Sentinel.Common.Config.Enumerations
{
    public enum EExtensionType
    {
        eDeviceExtension,
    }
}
