/*
 * Results zero to three, like the business enum without Failed.
 */
namespace TelroTo.Modules.Download.Managers.Models.DownloadRequest.Serialization.V1
{
    public enum DownloadResult
    {
        None,
        Success,
        Warning,
        Failure,
    }
}
