/*
 * Event data reporting bytes transferred against a total, with the transfer state and a flag for
 * downloads done on a peer's behalf.
 */
using System;
using TelroTo.Common;


namespace TelroTo.Business.Model.Events
{
    public class DownloadProgressArgs : EventArgs
    {
        public bool IsDownloadingForPeer { get; set; }

        public TransferState State { get; set; }

        public long TotalSize { get; set; }

        public long TransferedSize { get; set; }

        /// <summary>
        /// The peer flag defaults to false, so ordinary callers pass only sizes and state.
        /// </summary>
        public DownloadProgressArgs(long transferedSize, long totalSize, TransferState state, bool isDownloadingForPeer = false)
        {
            State = state;
            TransferedSize = transferedSize;
            TotalSize = totalSize;
            IsDownloadingForPeer = isDownloadingForPeer;
        }

        /// <summary>
        /// Leaves every property at its default: zero sizes, default state, flag false.
        /// </summary>
        public DownloadProgressArgs() { }
    }
}
