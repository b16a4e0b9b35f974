/*
 * Recording figures for one encoder, nested in DiskGroup. It holds flags, integer status codes,
 * and received and written bitrates for audio, video and metadata.
 */
namespace TelroTo.Modules.SystemReporting.Business.Models
{
    public class EncoderStats
    {
        public bool Archived { get; set; }
        public int ArchivingBandwidth { get; set; }
        /// <summary>
        /// ArchivingStatus, RecordingProblem and RecordingState are raw ints, and this type maps
        /// none of them to named values.
        /// </summary>
        public int ArchivingStatus { get; set; }
        public int AudioRecvBitrate_bps { get; set; }
        public int AudioWriteBitrate_bps { get; set; }
        public bool Detected { get; set; }
        public int MetadataRecvBitrate_bps { get; set; }
        public int MetadataWriteBitrate_bps { get; set; }
        public int RecordingProblem { get; set; }
        public int RecordingState { get; set; }
        public bool Running { get; set; }
        /// <summary>
        /// TotalDuration is a string, and no format is enforced here.
        /// </summary>
        public string TotalDuration { get; set; }
        public int VideoRecvBitrate_bps { get; set; }
        public int VideoWriteBitrate_bps { get; set; }

        /// <summary>
        /// The counters from here on are nullable, so null means the value is absent rather than
        /// zero.
        /// </summary>
        public int? RecordingProblemCountLast24Hrs { get; set; }
        public int? RecordingStateChangeCountLast24Hrs { get; set; }
        public int? QueueFullCountLast24Hrs { get; set; }
        public int? FramesInFrameHoldersCount { get; set; }
        public int? FrameContainerErrorCountLast24Hrs { get; set; }
        public int? DeviceNotRunningCountLast24Hrs { get; set; }

        public int? MotionConfig { get; set; }
        public int? MotionCountLast24Hrs { get; set; }
    }
}
