/*
 * Immutable snapshot of a download's status, result and optional progress, so each change needs a
 * new instance.
 */
namespace TelroTo.Modules.Download.Business.Models
{
    public class DownloadState
    {
        public DownloadStatus Status { get; }
        public DownloadResult Result { get; }
        public double? ProgressPercentage { get; }

        public DownloadState(DownloadStatus status, DownloadResult result, double? progressPercentage = null)
        {
            Status = status;
            Result = result;
            ProgressPercentage = progressPercentage;
        }
    }
}
