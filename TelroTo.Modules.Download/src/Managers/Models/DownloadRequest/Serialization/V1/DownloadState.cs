/*
 * Version 1 state of a stored request: status, result and an optional progress percentage.
 */
using TelroTo.Modules.Download.Business.Models;

namespace TelroTo.Modules.Download.Managers.Models.DownloadRequest.Serialization.V1
{
    public class DownloadState
    {
        public DownloadStatus Status { get; set; }
        public DownloadResult Result { get; set; }
        public double? ProgressPercentage { get; set; }
    }
}
