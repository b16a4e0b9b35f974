using System.Runtime.Serialization;

namespace Lantedor.Media.Common
{
    /// <summary>
    /// MotionDetectionError indicates the reason for failed motion detections
    /// </summary>
    [DataContract]
    public enum MotionDetectionError
    {
        /// <summary>
        /// No error
        /// </summary>
        [EnumMember]
        None,

        /// <summary>
        /// The motion detection was performed on a frame without motion detection data (VideoU hybrid feed).
        /// </summary>
        [EnumMember]
        NoMotionData,
    }
}
