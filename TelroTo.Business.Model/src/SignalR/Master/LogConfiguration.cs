/*
 * Holds a log folder path and a retention period in days.
 */
namespace TelroTo.Business.Model.SignalR.Master
{
    public class LogConfiguration
    {
        public string Path { get; set; }
        public int RetentionDays { get; set; }
    }
}
