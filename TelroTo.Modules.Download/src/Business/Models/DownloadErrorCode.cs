/*
 * Lists download failure reasons, with None as zero and four more implicit values after it.
 */
namespace TelroTo.Modules.Download.Business.Models
{
    public enum DownloadErrorCode
    {
        None,

        AlreadyDownloaded,

        MissingDiskSpace,

        MissingProxyAndInternetConnection,

        InvalidDownloadSignaure,
        /// <summary>
        /// Aliases reuse existing values, so either name parses and compares as the same number.
        /// </summary>
        GpackAlreadyDownloaded = AlreadyDownloaded,
        InsufficientDiskSpace = MissingDiskSpace,
        OnlineDownloadFailed = MissingProxyAndInternetConnection,
        CouldNotVerifySignature = InvalidDownloadSignaure
    }
}
