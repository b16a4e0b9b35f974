/*
 * Lists module error codes with implicit values from zero, so Failure is also the enum's default
 * value.
 */
namespace TelroTo.Modules.Download.Business.Models
{
    public enum DownloadModuleErrorCodes
    {
        Failure,
        DownloadRequestFailed,
        DownloadRequestFailedMissingDiskSpace,
        DownloadRequestFailedUnableToDownload,
        DownloadRequestFailedServiceBusy,
        DownloadRequestFailedAlreadyDownloaded,
        DownloadRequestFailedInvalidUpdateSignature,
        DownloadRequestFailedTooManyRedirects,
    }
}
