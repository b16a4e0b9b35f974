/*
 * Describes one alert with an id, message text, a severity level and a timestamp kept as a string.
 */
namespace TelroTo.Business.Model.SignalR.Web
{
    public class Alert
    {
        public int Id { get; set; }
        public string Message { get; set; }
        public AlertLevel Level { get; set; }
        public string Timestamp { get; set; }
    }
}
