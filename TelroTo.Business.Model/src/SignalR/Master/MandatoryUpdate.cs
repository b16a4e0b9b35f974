/*
 * Update command with no caller-chosen id; its Id is always -1.
 */
namespace TelroTo.Business.Model.SignalR.Master
{
    public class MandatoryUpdate : Update
    {
        public MandatoryUpdate() : base(-1)
        {
        }
    }
}
