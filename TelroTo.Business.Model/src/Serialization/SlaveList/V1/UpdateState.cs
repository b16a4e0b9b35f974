/*
 * Operation, status and result of an update, with progress left null when unknown.
 */
namespace TelroTo.Business.Model.Serialization.SlaveList.V1
{
    public class UpdateState
    {
        public UpdateOperation Operation { get; set; }
        public UpdateStatus Status { get; set; }
        public UpdateResult Result { get; set; }
        public double? ProgressPercentage { get; set; }
    }
}
