// Stand-in for the host platform's extension types of access control units (the one 034 asks for).
namespace Lantedor.Synergis.Common.Enumerations
{
    public enum AccessControlUnitExtensionType
    {
        IntrusionZone,
    }
}
