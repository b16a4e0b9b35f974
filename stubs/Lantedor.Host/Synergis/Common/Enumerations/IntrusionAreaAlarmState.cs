// Stand-in for the host platform's alarm state of an intrusion area.

namespace Lantedor.Synergis.Common.Enumerations
{
    public enum IntrusionAreaAlarmState
    {
        Normal = 0,
        AlarmActive = 2,
        AlarmSilenced = 3,
        EntryDelay = 4,
    }
}
