/*
 * Pairs the inherited GusId with that slave's web-layer GusState.
 */
namespace TelroTo.Business.Model.SignalR.Web.Master
{
    public class SlaveGusState : SlaveData
    {
        public GusState GusState { get; set; }
    }
}
