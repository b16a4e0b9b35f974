/*
 * Request states Wait, Doing and Done are numbered one to three after None.
 */
namespace TelroTo.Business.Model.Serialization.UpdateRequestList.V1
{
    public enum UpdateRequestStatus
    {
        None,
        Wait,
        Doing,
        Done
    }
}
