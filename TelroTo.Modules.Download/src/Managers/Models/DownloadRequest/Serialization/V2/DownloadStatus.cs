/*
 * Matches V1 DownloadStatus; None, Wait, Doing and Done are zero to three.
 */
namespace TelroTo.Modules.Download.Managers.Models.DownloadRequest.Serialization.V2
{
    public enum DownloadStatus
    {
        None,
        Wait,
        Doing,
        Done
    }
}
