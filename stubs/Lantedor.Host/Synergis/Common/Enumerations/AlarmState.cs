// Stand-in for the host platform's enumerations: the state of an alarm instance.
namespace Lantedor.Synergis.Common.Enumerations
{
    public enum AlarmState
    {
        Inactive,
        Active,
        Acknowledged,
        Normal,
        ActiveAck,
        Idle,
        Reentered,
        Reminding,
    }
}
