// Stand-in for the host platform's monitoring of a shown map (alarms, events and correlation data drawn on it) (Lantedor.Platform.Interfaces.Maps.IMapMonitoring).
namespace Lantedor.Platform.Interfaces.Maps
{
    public interface IMapMonitoring
    {
        /// <summary>The map host monitored; null while monitoring is off.</summary>
        IMapHost Host { get; set; }

        /// <summary>The alarms active on the entities of the map.</summary>
        System.Collections.Generic.List<Lantedor.Epsilon.Common.Interfaces.Alarms.AlarmItem> ActiveAlarms { get; }

        bool MonitorClusteredEntities { get; set; }

        void Initialize(Lantedor.Workspace.IWorkspace workspace);

        void UpdateAlarmsNotifications();

        void ClearEntityMonitorFilter();

        void UpdateEntityMonitorFilter();

        /// <summary>Raised when the set of active alarms changes.</summary>
        event System.EventHandler ActiveAlarmsChanged;

        /// <summary>The number of active alarms on the map (or entity) with that id.</summary>
        int GetAlarmCount(System.Guid mapId);
    }
}
