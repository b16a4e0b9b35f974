using System;

namespace Lantedor.VideoSurveillance.Interfaces.Services
{

    /// <summary>
    /// All information that can be known at a moment in time of an archive transfer state.
    /// </summary>
    public class TransferState
    {

        /// <summary>
        /// Gets or sets the ArchiveSource id.
        /// The Id of the ArchiveSource being transfered.
        /// </summary>
        public Guid ArchiveSourceId { get; set; }

        /// <summary>
        /// Gets or sets the avarage transfer bitrate in Bytes / s.
        /// </summary>
        public double Bitrate { get; set; }

        /// <summary>
        /// Gets a value indicating whether the transfer is active (return <see langword="true" />) or not (return <see langword="false" />).
        /// </summary>
        /// <value>
        /// <see langword="true"/> if the archive archiveTransfer is active, otherwise <see langword="false"/>.
        /// </value>
        public bool IsActive => Status == 5 || Status == 6;

        /// <summary>
        /// Gets or sets the last transfer end time.
        /// </summary>
        public DateTime LastTransferEnd { get; set; }

        /// <summary>
        /// Gets or sets the last transfer start time.
        /// </summary>
        public DateTime LastTransferStart { get; set; }

        /// <summary>
        /// Gets or sets the last transfer status.
        /// </summary>
        public int LastTransferStatus { get; set; }

        /// <summary>
        /// Gets or sets the ongoing transfer progress in percentage(%).
        /// Also the final value may differ from the expected value by up to two decimal places
        /// </summary>
        public double Progress { get; set; }

        /// <summary>
        /// Gets or sets the Id of the role responsible for the ArchiveSource transfer.
        /// Typically this is the Archiver.
        /// </summary>
        public Guid RoleId { get; set; }

        /// <summary>
        /// Gets or sets the transfer status.
        /// </summary>
        public int Status { get; set; }

        /// <summary>
        /// Gets or sets the transfer group id of this item.
        /// </summary>
        public Guid TransferGroupId { get; set; }

        /// <summary>
        /// Gets or sets the bytes transferred for the archive transfer.
        /// </summary>
        public long TransferredDataSize { get; set; }

        /// <summary>
        /// Gets or sets the archive transfer Guid.
        /// </summary>
        public Guid TransferGuid { get; set; }

    }
}
