using System;

namespace Lantedor.VideoSurveillance.Interfaces.Services
{
    /// <summary>
    /// All information that can be known at a moment in time of an archive transfer item.
    /// </summary>
    public sealed class TransferItemState : TransferState
    {
        /// <summary>
        /// Id of camera that generated the video archive.
        /// </summary>
        public Guid CameraId { get; set; }

        /// <summary>
        /// Name of camera that generated the video archive.
        /// </summary>
        public string CameraName { get; set; }

        /// <summary>
        /// Gets or sets the error code.
        /// </summary>
        public int ErrorCode { get; set; }

        /// <summary>
        /// Gets or sets the error details.
        /// </summary>
        public string ErrorDetails { get; set; }

        /// <summary>
        /// Returns a string that represents the current object.
        /// </summary>
        /// <returns>
        /// A string that represents the current object.
        /// </returns>
        public override string ToString()
        {
            // The line shows only item fields, not the base-class progress or status, which keeps
            // per-item log lines short.
            return $"CameraName : {CameraName} CameraId : {CameraId} ErrorCode : {ErrorCode} ErrorDetails : {ErrorDetails}";
        }
    }
}
