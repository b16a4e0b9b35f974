namespace TelroTo.Business.Model
{
    /// <summary>
    /// The maintenance window of the main server: its weekly schedule, a delay asked for, and
    /// whether updates were found or a maintenance is running.
    /// </summary>
    public class Maintenance
    {
        public int? NumberOfDelayedHours { get; set; }

        public WeeklySchedule Schedule { get; set; }

        public bool UpdatesDetected { get; set; }

        public bool MasterMaintenanceRunning { get; set; }
    }
}
