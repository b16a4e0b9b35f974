/*
 * Adds nothing to SlaveData, so only its type sets it apart.
 */
namespace TelroTo.Business.Model.SignalR.Web.Master
{
    public class SlaveProducts : SlaveData
    {
    }
}
