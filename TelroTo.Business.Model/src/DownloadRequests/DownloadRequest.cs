/*
 * Tracks one download job by Guid: the file being fetched, its current state, any error codes and
 * a timestamp.
 */
using System;
using System.Collections.Generic;

namespace TelroTo.Business.Model.DownloadRequests
{
    public class DownloadRequest
    {
        public Guid Id { get; set; }

        public Download Download { get; set; }

        public DownloadState State { get; set; }

        public IList<DownloadErrorCode> ErrorCodes { get; set; }

        public DateTime Timestamp { get; set; }
    }
}
