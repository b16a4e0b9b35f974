/*
 * Same five members and implicit values zero to four as the business DownloadErrorCode, without
 * its aliases.
 */
namespace TelroTo.Modules.Download.Managers.Models.DownloadRequest.Serialization.V1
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
