namespace TelroTo.Business.Model
{
    /// <summary>
    /// Where the service writes its logs and how many days they are kept.
    /// </summary>
    public class LogInformation
    {
        public string LogPath { get; set; }

        public int RetentionPeriod { get; set; }
    }
}
