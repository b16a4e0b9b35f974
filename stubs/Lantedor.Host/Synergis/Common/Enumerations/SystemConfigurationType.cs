// Stand-in for the host platform's kinds of elements stored in the system configuration.
namespace Lantedor.Synergis.Common.Enumerations
{
    public enum SystemConfigurationType
    {
        AdvancedSecuritySettings,
        Automation,
        Features,
        InitialConfiguration,
        SecurityCenterSaas,
        None = 0,
        General = 5,
        AdvancedSettings,
        CustomIcons,
        External_Systems_Map_Manager,
        Updates,
        LicensePlateManagement,
        MapManagement,
    }
}
