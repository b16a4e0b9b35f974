/*
 * Statuses zero to three; the business enum adds aliases for these.
 */
namespace TelroTo.Modules.Download.Managers.Models.DownloadRequest.Serialization.V1
{
    public enum DownloadStatus
    {
        None,
        Wait,
        Doing,
        Done
    }
}
