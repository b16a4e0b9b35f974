/*
 * Download outcomes Success, Warning and Failure follow None, the zero default.
 */
namespace TelroTo.Business.Model.DownloadRequests
{
    public enum DownloadResult
    {
        None,
        Success,
        Warning,
        Failure
    }
}
