/*
 * Shapes the JSON a peer update service returns for a download request: its id, its state, its
 * error codes, the download it concerns and a timestamp. State pairs a status with a result and an
 * optional progress percentage. ErrorCodes starts as an empty list, so an answer without that
 * field leaves it empty rather than null.
 */
using System;
using System.Collections.Generic;

namespace TelroTo.OnlineServiceProxy.Models.Gus
{
    /// <summary>A peer update service's download request, as its REST API returns it.</summary>
    public class DownloadRequest
    {
        public Guid Id { get; set; }
        public DownloadState State { get; set; }
        public IList<DownloadErrorCode> ErrorCodes { get; set; } = new List<DownloadErrorCode>();
        public Download Download { get; set; }
        public DateTime Timestamp { get; set; }
    }

    public class DownloadState
    {
        public DownloadStatus Status { get; set; }
        public DownloadResult Result { get; set; }
        public double? ProgressPercentage { get; set; }
    }

    public enum DownloadStatus
    {
        /// <summary>
        /// None is the zero value, so a status missing from the answer reads as None; the same
        /// holds for the result and error code enums.
        /// </summary>
        None,
        Wait,
        Doing,
        Done,
        // The peer update services also answer a finished download by its outcome.
        Success,
        Failure
    }

    public enum DownloadResult
    {
        None,
        Success,
        Warning,
        Failure
    }

    public enum DownloadErrorCode
    {
        None,
        AlreadyDownloaded,
        MissingDiskSpace,
        MissingProxyAndInternetConnection,
        InvalidDownloadSignaure
    }

    public class Download
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string DownloadUrl { get; set; }
        public long FileSize { get; set; }
        public string Hash { get; set; }
    }
}
