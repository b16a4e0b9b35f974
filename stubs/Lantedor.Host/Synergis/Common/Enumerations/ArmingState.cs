// Stand-in for the host platform's arming state of an intrusion area.

namespace Lantedor.Synergis.Common.Enumerations
{
    public enum ArmingState
    {
        Unknown = 0,
        DisarmedNotReady = 1,
        DisarmedReadyToArm = 2,
        Arming = 4,
        PerimeterArmed = 6,
        MasterArmed = 7,
        Disarmed,
    }
}
