/*
 * Combines an update operation with its status and its result values.
 */
namespace TelroTo.Business.Model.SignalR.Web
{
    public class UpdateState
    {
        public UpdateOperation Operation { get; set; }
        public UpdateStatus Status { get; set; }
        public UpdateResult Result { get; set; }
    }
}
