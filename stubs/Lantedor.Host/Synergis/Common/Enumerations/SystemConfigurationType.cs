// Stand-in for the host's kinds of system configuration element.
namespace Lantedor.Synergis.Common.Enumerations
{
    public enum SystemConfigurationType
    {
        None = 0,
        Automation,
    }
}
