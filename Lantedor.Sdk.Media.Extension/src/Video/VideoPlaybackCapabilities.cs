using Lantedor.Media.Events;
using System;

namespace Lantedor.Sdk.Media.Extension.Video
{
    /// <summary>
    /// Defines the capabilities of a video extension.
    /// </summary>
    [Flags]
    public enum VideoPlaybackCapabilities
    {
        /// <summary>
        /// None capability.
        /// </summary>
        [EnumerationConverter(Lantedor.Media.Events.VideoPlaybackCapabilities.None)]
        None = 0,

        /// <summary>
        /// The extension supports showing the next frame.
        /// </summary>
        [EnumerationConverter(Lantedor.Media.Events.VideoPlaybackCapabilities.ShowNextFrame)]
        ShowNextFrame = 1,

        /// <summary>
        /// The extension supports showing the previous frame.
        /// </summary>
        [EnumerationConverter(Lantedor.Media.Events.VideoPlaybackCapabilities.ShowPreviousFrame)]
        ShowPreviousFrame = 2,
        /// <summary>
        /// The extension supports playback looping.
        /// </summary>
        [EnumerationConverter(Lantedor.Media.Events.VideoPlaybackCapabilities.LoopPlayback)]
        LoopPlayback = 4,
        /// <summary>
        /// The extension supports play speed playback.
        /// </summary>
        [EnumerationConverter(Lantedor.Media.Events.VideoPlaybackCapabilities.PlaySpeed)]
        PlaySpeed = 8,
        /// <summary>
        /// The extension supports key frame playback.
        /// </summary>
        [EnumerationConverter(Lantedor.Media.Events.VideoPlaybackCapabilities.KeyFrameOnly)]
        KeyFrameOnly = 16,

        /// <summary>
        /// The extension supports pause playback.
        /// </summary>
        [EnumerationConverter(Lantedor.Media.Events.VideoPlaybackCapabilities.Pause)]
        Pause = 32,
        /// <summary>
        /// The extension supports rewinding from current position.
        /// </summary>
        [EnumerationConverter(Lantedor.Media.Events.VideoPlaybackCapabilities.RewindFromCurrentPosition)]
        RewindFromCurrentPosition = 64,
        /// <summary>
        /// The extension supports rewind from given position.
        /// </summary>
        [EnumerationConverter(Lantedor.Media.Events.VideoPlaybackCapabilities.RewindFromGivenPosition)]
        RewindFromGivenPosition = 128,
        /// <summary>
        /// The extension supports seek playback.
        /// </summary>
        [EnumerationConverter(Lantedor.Media.Events.VideoPlaybackCapabilities.Seek)]
        Seek = 256,
        /// <summary>
        /// The extension supports switching to live mode.
        /// </summary>
        [EnumerationConverter(Lantedor.Media.Events.VideoPlaybackCapabilities.SwitchToLive)]
        SwitchToLive = 512,
        /// <summary>
        /// The extension supports stop playback.
        /// </summary>
        [EnumerationConverter(Lantedor.Media.Events.VideoPlaybackCapabilities.Stop)]
        Stop = 1024,
        /// <summary>
        /// The extension supports starting playback.
        /// </summary>
        [EnumerationConverter(Lantedor.Media.Events.VideoPlaybackCapabilities.Play)]
        Play = 2048,
        /// <summary>
        /// The extension supports timeline streaming mode.
        /// </summary>
        [EnumerationConverter(Lantedor.Media.Events.VideoPlaybackCapabilities.Timeline)]
        Timeline = 4096,

        /// <summary>
        /// The extension supports buffering.
        /// </summary>
        [EnumerationConverter(Lantedor.Media.Events.VideoPlaybackCapabilities.Buffering)]
        Buffering = 8192,
        /// <summary>
        /// The extension supports skipping holes.
        /// </summary>
        [EnumerationConverter(Lantedor.Media.Events.VideoPlaybackCapabilities.SkipHoles)]
        SkipHoles = 16384,
        /// <summary>
        /// The extension supports media available event.
        /// </summary>
        [EnumerationConverter(Lantedor.Media.Events.VideoPlaybackCapabilities.MediaAvailable)]
        MediaAvailable = 32768,
        /// <summary>
        /// The extension supports smooth reverse playback.
        /// </summary>
        [EnumerationConverter(Lantedor.Media.Events.VideoPlaybackCapabilities.SmoothReversePlayback)]
        SmoothReversePlayback = 65536,
        /// <summary>
        /// All the available capabilities.
        /// </summary>
        [EnumerationConverter(Lantedor.Media.Events.VideoPlaybackCapabilities.All)]
        All = int.MaxValue,
    }
}
