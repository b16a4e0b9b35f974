namespace TelroTo.Business.Model
{
    /// <summary>
    /// When the service's own cleanup runs (a random delay between the two timeouts, in
    /// milliseconds) and after how many days an update request is dropped. The defaults are those
    /// of the download module's cleanup beside it; the settings file overrides each one it holds.
    /// </summary>
    public class CoreCleanupSettings
    {
        private const int Hour = 3600000;

        public int MinScheduleCleanupTimeout { get; set; } = 20 * Hour;

        public int MaxScheduleCleanupTimeout { get; set; } = 24 * Hour;

        public int UpdateRequestExpiryDays { get; set; } = 60;
    }
}
