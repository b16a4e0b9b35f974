/*
 * Combines a download's status and result. The nullable progress percentage stays null until set.
 */
namespace TelroTo.Business.Model.DownloadRequests
{
    public class DownloadState
    {
        public DownloadStatus Status { get; set; }

        public DownloadResult Result { get; set; }

        public double? ProgressPercentage { get; set; }
    }
}
