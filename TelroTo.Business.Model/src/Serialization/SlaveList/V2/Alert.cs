/*
 * Message text tagged with an AlertLevel.
 */
namespace TelroTo.Business.Model.Serialization.SlaveList.V2
{
    public class Alert
    {
        public string Message { get; set; }
        public AlertLevel Level { get; set; }
    }
}
