/*
 * Has no members beyond the inherited GusId, so only its type distinguishes it.
 */
namespace TelroTo.Business.Model.SignalR.Web.Master
{
    public class SlaveUpdates : SlaveData
    {
    }
}
