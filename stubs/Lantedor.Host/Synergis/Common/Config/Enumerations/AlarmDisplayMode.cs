// Stand-in for the host platform's alarm option saying where alarms are shown (Lantedor.Synergis.Common.Config.Enumerations.AlarmDisplayMode).
namespace Lantedor.Synergis.Common.Config.Enumerations
{
    public enum AlarmDisplayMode
    {
        /// <summary>Alarms are shown in the alarm task's tiles.</summary>
        Default,

        /// <summary>A monitor shows the map and alarms are centred on it.</summary>
        MapMonitor,
    }
}
