// Stand-in for the host platform's kinds of units (devices) the system enrolls.
namespace Lantedor.Synergis.Common.Enumerations
{
    public enum UnitType
    {
        VideoUnit,
        AccessControlUnit,
        IntrusionUnit,
        LprUnit,
        Lpr = LprUnit,
    }
}
