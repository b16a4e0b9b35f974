// Stand-in for the host platform's kinds of licence-plate reader unit.
namespace Lantedor.Synergis.Common.Enumerations
{
    public enum LprUnitType
    {
        GlobalUnit,
        MobileFixedLPR,
    }
}
