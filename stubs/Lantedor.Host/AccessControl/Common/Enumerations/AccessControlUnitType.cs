// Stand-in for the host platform's Lantedor.AccessControl.Common.Enumerations.AccessControlUnitType (families of access-control units); members the SMC driver names.
namespace Lantedor.AccessControl.Common.Enumerations
{
    public enum AccessControlUnitType
    {
        Mercury,
        Personality,
    }
}
