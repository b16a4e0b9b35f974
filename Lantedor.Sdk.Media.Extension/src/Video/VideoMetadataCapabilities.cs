using Lantedor.Media.Events;
using System;

namespace Lantedor.Sdk.Media.Extension.Video
{
    /// <summary>
    /// Defines the capabilities of a video extension.
    /// </summary>
    [Flags]
    public enum VideoMetadataCapabilities
    {
        /// <summary>
        /// None capability.
        /// </summary>
        [EnumerationConverter(Lantedor.Media.Events.VideoMetadataCapabilities.None)]
        None = 0,

        /// <summary>
        /// The video capabilities supports current ip source.
        /// </summary>
        [EnumerationConverter(Lantedor.Media.Events.VideoMetadataCapabilities.CurrentIpSource)]
        CurrentIpSource = 1,

        /// <summary>
        /// The video capabilities supports the start time.
        /// </summary>
        [EnumerationConverter(Lantedor.Media.Events.VideoMetadataCapabilities.StartTime)]
        StartTime = 2,

        /// <summary>
        /// The video capability supports RTP packets lost.
        /// </summary>
        [EnumerationConverter(Lantedor.Media.Events.VideoMetadataCapabilities.PacketLost)]
        PacketLost = 4,

        /// <summary>
        /// The video capabilities supports encoding type.
        /// </summary>
        [EnumerationConverter(Lantedor.Media.Events.VideoMetadataCapabilities.EncodingType)]
        EncodingType = 8,

        /// <summary>
        /// The video capabilities extension supports the latest frame rate notification.
        /// </summary>
        [EnumerationConverter(Lantedor.Media.Events.VideoMetadataCapabilities.FrameRate)]
        FrameRate = 16,
        
        /// <summary>
        /// The video capabilities extension supports the latest I-Frame interval.
        /// </summary>
        [EnumerationConverter(Lantedor.Media.Events.VideoMetadataCapabilities.KeyFrameInterval)]
        KeyFrameInterval = 32,
        
        /// <summary>
        /// The video capabilities extension supports the latest bit rate notification.
        /// </summary>
        [EnumerationConverter(Lantedor.Media.Events.VideoMetadataCapabilities.BitRate)]
        BitRate = 64,

        /// <summary>
        /// All the available capabilities.
        /// </summary>
        [EnumerationConverter(Lantedor.Media.Events.VideoMetadataCapabilities.All)]
        All = 0x0FFFFFFF,
    }
}
