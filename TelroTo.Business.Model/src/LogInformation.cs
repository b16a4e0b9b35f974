namespace TelroTo.Business.Model
{
    /// <summary>
    /// Where the service writes its logs and how many days they are kept.
    /// </summary>
    public class LogInformation
    {
        public LogInformation()
        {
        }

        /// <summary>The log folder and retention period of the given log settings.</summary>
        public LogInformation(LogSettings logSettings)
        {
            LogPath = logSettings?.LogPath;
            RetentionPeriod = logSettings?.RetentionPeriod ?? 0;
        }

        public string LogPath { get; set; }

        public int RetentionPeriod { get; set; }
    }
}
