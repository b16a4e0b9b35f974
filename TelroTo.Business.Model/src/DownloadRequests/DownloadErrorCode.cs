/*
 * Four download error codes follow None, the zero default value.
 */
namespace TelroTo.Business.Model.DownloadRequests
{
    public enum DownloadErrorCode
    {
        None,
        AlreadyDownloaded,
        MissingDiskSpace,
        MissingProxyAndInternetConnection,
        InvalidDownloadSignaure
    }
}
