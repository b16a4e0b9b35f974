namespace TelroTo.Business.Model.Serialization.UpdateRequestList.V1
{
    /// <summary>
    /// Where an update request stands.
    /// </summary>
    public class UpdateRequestState
    {
        public UpdateRequestStatus Status { get; set; }
    }
}
