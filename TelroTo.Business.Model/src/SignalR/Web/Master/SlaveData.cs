/*
 * Abstract base that gives every slave data payload a GusId string.
 */
namespace TelroTo.Business.Model.SignalR.Web.Master
{
    public abstract class SlaveData
    {
        public string GusId { get; set; }
    }
}
