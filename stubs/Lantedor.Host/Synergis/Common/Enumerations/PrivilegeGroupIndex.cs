// Stand-in for the host platform's Lantedor.Synergis.Common.Enumerations.PrivilegeGroupIndex (the privilege groups a report's privilege is listed under).
namespace Lantedor.Synergis.Common.Enumerations
{
    public enum PrivilegeGroupIndex
    {
        Advanced,
        LicensePlateManagement,
    }
}
