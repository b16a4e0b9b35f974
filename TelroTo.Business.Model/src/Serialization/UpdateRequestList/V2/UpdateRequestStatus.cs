/*
 * InProgress equals Doing, which is 2. Downloading jumps to 9, so Downloaded is 10, and 8 has no
 * name.
 */
namespace TelroTo.Business.Model.Serialization.UpdateRequestList.V2
{
    public enum UpdateRequestStatus
    {
        None,
        Wait,
        Doing,
        Done,
        Failed,
        Cancelled,
        Approved,
        Installed,
        InProgress = Doing,
        Downloading = 9,
        Downloaded
    }
}
