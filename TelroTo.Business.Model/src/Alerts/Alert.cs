/*
 * Pairs an alert's message text with its level.
 */
namespace TelroTo.Business.Model.Alerts
{
    public class Alert
    {
        public string Message { get; set; }

        public AlertLevel Level { get; set; }
    }
}
