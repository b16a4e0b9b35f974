// Stand-in for the host platform's plug-in extension types of units; the access-control one is the extension type the SMC (Talrorix) driver registers (8).
namespace Lantedor.Synergis.Common.Enumerations
{
    public enum PluginExtensionType
    {
        ACCESS_CONTROL = 8,
    }
}
