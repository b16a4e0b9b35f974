/*
 * Download states Wait, Doing and Done follow None, the zero default.
 */
namespace TelroTo.Business.Model.DownloadRequests
{
    public enum DownloadStatus
    {
        None,
        Wait,
        Doing,
        Done
    }
}
