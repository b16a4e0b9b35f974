using Lantedor.Media.Events;
using System;

namespace Lantedor.Sdk.Media.Extension.Video
{
    /// <summary>
    /// Defines the capabilities of a video extension.
    /// </summary>
    [Flags]
    public enum VideoFeedCapabilities
    {
        /// <summary>
        /// None capability.
        /// </summary>
        [EnumerationConverter(Lantedor.Media.Events.VideoFeedCapabilities.None)]
        None = 0,

        /// <summary>
        /// The extension supports render event.
        /// </summary>
        [EnumerationConverter(Lantedor.Media.Events.VideoFeedCapabilities.FrameRender)]
        FrameRender = 1,

        /// <summary>
        /// The extensions supports start event.
        /// </summary>
        [EnumerationConverter(Lantedor.Media.Events.VideoFeedCapabilities.VideoStart)]
        VideoStart = 2,

        /// <summary>
        /// The extensions supports stop event.
        /// </summary>
        [EnumerationConverter(Lantedor.Media.Events.VideoFeedCapabilities.VideoStop)]
        VideoStop = 4,

        /// <summary>
        /// The extensions supports the frame decode event.
        /// </summary>
        [EnumerationConverter(Lantedor.Media.Events.VideoFeedCapabilities.FrameDecode)]
        FrameDecode = 16,

        /// <summary>
        /// The video capabilities extension supports custom view size.
        /// </summary>
        [EnumerationConverter(Lantedor.Media.Events.VideoFeedCapabilities.ViewSize)]
        ViewSize = 32,

        /// <summary>
        /// The video capabilities extension supports snapshot.
        /// </summary>
        [EnumerationConverter(Lantedor.Media.Events.VideoFeedCapabilities.Snapshot)]
        Snapshot = 64,

        /// <summary>
        /// The video capabilities supports digital zoom.
        /// </summary>
        [EnumerationConverter(Lantedor.Media.Events.VideoFeedCapabilities.DigitalZoom)]
        DigitalZoom = 128,

        /// <summary>
        /// The video capabilities supports video dimensions notification.
        /// </summary>
        [EnumerationConverter(Lantedor.Media.Events.VideoFeedCapabilities.VideoDimensions)]
        VideoDimensions = 256,

        /// <summary>
        /// All the available capabilities.
        /// </summary>
        [EnumerationConverter(Lantedor.Media.Events.VideoFeedCapabilities.All)]
        All = 0x0FFFFFFF,
    }
}
