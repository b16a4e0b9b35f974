using Lantedor.Media.MediaExtensions;
using Lantedor.Sdk.Media.Video;
using System;
using System.Collections.Generic;
using System.Drawing;

namespace Lantedor.Sdk.Media.Extension.Video
{
    /// <summary>
    /// Implementations this interface to create a video extension.
    /// </summary>
    public interface IVideoExtension : IMediaExtension, IDisposable
    {
        #region Events

        /// <summary>
        /// Occurs if any error happens during the playback.
        /// </summary>
        event EventHandler<Lantedor.Sdk.Media.Video.ErrorEventArgs> ErrorOccured;

        #endregion Events

        #region Video Playback

        /// <summary>
        /// Occurs when the internal player needs to be reinitialized.
        /// </summary>
        event EventHandler Reinitialize;

        /// <summary>
        /// Starts an asynchronous request to initialize the player.
        /// </summary>
        /// <param name="initializationParameters">.Net initilization arguments.</param>
        /// <param name="callback">The asynchronous callback.</param>
        /// <param name="state">The user state.</param>
        /// <returns>An IAsyncResult that wraps the request.</returns>
        IAsyncResult BeginInitialize(InitializationParameters initializationParameters, AsyncCallback callback, object state);

        /// <summary>
        /// Waits for a response to a pending asynchronous Initialize operation and returns a value indicating if it was successful.
        /// </summary>
        /// <param name="asyncResult">The asynchronous result.</param>
        bool EndInitialize(IAsyncResult asyncResult);
        #endregion Video Playback

        #region Video Playback

        /// <summary>
        /// Playback capabilities the video extension supports.
        /// </summary>
        VideoPlaybackCapabilities VideoPlaybackCapabilities { get; }

        /// <summary>
        /// Raised when the actual play speed change based on buffering state.
        /// </summary>
        [ExtensionCapability(Lantedor.Media.Events.VideoPlaybackCapabilities.SwitchToLive)]
        event EventHandler<PlayModeChangedEventArgs> PlayingModeChange;

        /// <summary>
        /// Occurs when a percentage of the buffer is filled.
        /// </summary>
        [ExtensionCapability(Lantedor.Media.Events.VideoPlaybackCapabilities.Buffering)]
        event EventHandler<BufferingProgressChangedEventArgs> BufferingProgress;

        /// <summary>
        /// Occurs when the PlayerState is changed.
        /// </summary>
        event EventHandler<PlayerStateChangeEventArgs> PlayerStateChange;

        /// <summary>
        /// The time of the last rendered frame.
        /// </summary>
        [ExtensionCapability(Lantedor.Media.Events.VideoFeedCapabilities.FrameRender)]
        DateTime LastRenderedFrameTime { get; }

        /// <summary>
        /// The current play speed
        /// </summary>
        [ExtensionCapability(Lantedor.Media.Events.VideoPlaybackCapabilities.PlaySpeed)]
        double PlaySpeed { get; }

        /// <summary>
        /// Current Player State.
        /// </summary>
        PlayerState PlayerState { get; }

        #region Methods

        /// <summary>
        /// Get the buffer boundaries.
        /// </summary>
        [ExtensionCapability(Lantedor.Media.Events.VideoPlaybackCapabilities.Buffering)]
        List<DateTimeRange> GetBufferBoundaries();

        /// <summary>
        /// Pause the player.
        /// </summary>
        [ExtensionCapability(Lantedor.Media.Events.VideoPlaybackCapabilities.Pause)]
        void Pause();

        /// <summary>
        /// Show next frame.
        /// </summary>
        [ExtensionCapability(Lantedor.Media.Events.VideoPlaybackCapabilities.ShowNextFrame)]
        void ShowNextFrame();

        /// <summary>
        /// Show previous frame.
        /// </summary>
        [ExtensionCapability(Lantedor.Media.Events.VideoPlaybackCapabilities.ShowPreviousFrame)]
        void ShowPreviousFrame();

        /// <summary>
        /// Receives the frame timestamp.
        /// </summary>
        /// <param name="frameTime">Frame timestamp</param>
        void ReceiveFrameTime(DateTime frameTime);

        /// <summary>
        /// Resumes the player if it was paused.
        /// </summary>
        [ExtensionCapability(Lantedor.Media.Events.VideoPlaybackCapabilities.Play)]
        void Resume();

        /// <summary>
        /// Seeks the player.
        /// </summary>
        /// <param name="seekTime">Seek time.</param>
        /// <param name="playSpeed">Play speed.</param>
        [ExtensionCapability(Lantedor.Media.Events.VideoPlaybackCapabilities.Seek)]
        void Seek(DateTime seekTime, double playSpeed);

        /// <summary>
        /// Stops the player.
        /// </summary>
        [ExtensionCapability(Lantedor.Media.Events.VideoPlaybackCapabilities.Stop)]
        void Stop();

        /// <summary>
        /// Start an asynchronous request for sequence list.
        /// </summary>
        /// <param name="dateTimeRange">Media Type.</param>
        /// <param name="callback">The Asynchronous Callback.</param>
        /// <param name="state">The user state.</param>
        /// <returns>An IAsyncResult that wraps the request.</returns>
        [ExtensionCapability(Lantedor.Media.Events.VideoPlaybackCapabilities.Timeline)]
        IAsyncResult BeginGetPlaybackSequenceList(DateTimeRange dateTimeRange, AsyncCallback callback, object state);

        /// <summary>
        /// Wait for a response to a pending asynchronous request for sequence list.
        /// </summary>
        /// <param name="asyncResult">The asynchronous result.</param>
        /// <returns>List of DateTimeRange which represents the available sequence.</returns>
        [ExtensionCapability(Lantedor.Media.Events.VideoPlaybackCapabilities.Timeline)]
        List<DateTimeRange> EndGetPlaybackSequenceList(IAsyncResult asyncResult);

        /// <summary>
        /// Switch the player to LIVE.
        /// </summary>
        [ExtensionCapability(Lantedor.Media.Events.VideoPlaybackCapabilities.SwitchToLive)]
        void PlayLive();

        /// <summary>
        /// Sets the play speed.
        /// </summary>
        /// <param name="playSpeed">The play speed.</param>
        [ExtensionCapability(Lantedor.Media.Events.VideoPlaybackCapabilities.PlaySpeed)]
        void SetPlaySpeed(double playSpeed);

        #endregion Methods

        #endregion Video Playback

        #region Video Feed

        /// <summary>
        /// Capabilities the video extension supports.
        /// </summary>
        VideoFeedCapabilities VideoFeedCapabilities { get; }

        /// <summary>
        /// Gets or sets the size of the view.
        /// </summary>
        /// <value>
        /// The size of the view.
        /// </value>
        [ExtensionCapability(Lantedor.Media.Events.VideoFeedCapabilities.ViewSize)]
        MediaSize ViewSize { get; set; }

        /// <summary>
        /// Raised just before displaying a video frame.
        /// </summary>
        [ExtensionCapability(Lantedor.Media.Events.VideoFeedCapabilities.FrameRender)]
        event EventHandler<FrameReceivedEventArgs> FrameRender;

        /// <summary>
        /// Raised when the video feed has started.
        /// </summary>
        [ExtensionCapability(Lantedor.Media.Events.VideoFeedCapabilities.VideoStart)]
        event EventHandler Start;

        #region Methods
        /// <summary>
        /// Clears the digital zoom.
        /// </summary>
        [ExtensionCapability(Lantedor.Media.Events.VideoFeedCapabilities.DigitalZoom)]
        void ClearDigitalZoom();

        /// <summary>
        /// Applies a zoom on a particular region of the video.
        /// </summary>
        /// <param name="left">The left position of the zoom.</param>
        /// <param name="top">The top position of the zoom.</param>
        /// <param name="width">The width of the zoom.</param>
        /// <param name="height">The height of the zoom.</param>
        [ExtensionCapability(Lantedor.Media.Events.VideoFeedCapabilities.DigitalZoom)]
        void SetDigitalZoom(int left, int top, int width, int height);

        /// <summary>
        /// Save a snapshot of the video.
        /// </summary>
        /// <param name="parameters">Snapshot parameters.</param>
        /// <returns>A Bitmap of the video if we specify not to save the image in OnFile.</returns>
        [ExtensionCapability(Lantedor.Media.Events.VideoFeedCapabilities.Snapshot)]
        Bitmap SaveSnapshot(SnapshotParameters parameters);

        #endregion Methods

        #endregion Video Feed

        #region Video Metadata

        /// <summary>
        /// Capabilities the video extension supports.
        /// </summary>
        VideoMetadataCapabilities VideoMetadataCapabilities { get; }

        #region Events

        /// <summary>
        /// Occurs when Key Frame Interval (GOP) is refreshed.
        /// </summary>
        [ExtensionCapability(Lantedor.Media.Events.VideoMetadataCapabilities.KeyFrameInterval)]
        event EventHandler<AverageKeyFramesIntervalRefreshedEventArgs> AverageKeyFrameIntervalRefreshed;

        /// <summary>
        /// Occurs when bit rate is refreshed.
        /// </summary>
        [ExtensionCapability(Lantedor.Media.Events.VideoMetadataCapabilities.BitRate)]
        event EventHandler<BitRateRefreshedEventArgs> BitRateRefreshed;

        /// <summary>
        /// Occurs when frame rate is refreshed.
        /// </summary>
        [ExtensionCapability(Lantedor.Media.Events.VideoMetadataCapabilities.FrameRate)]
        event EventHandler<FrameRateRefreshedEventArgs> FrameRateRefreshed;

        /// <summary>
        /// Occurs when packets lost is refreshed.
        /// </summary>
        [ExtensionCapability(Lantedor.Media.Events.VideoMetadataCapabilities.PacketLost)]
        event EventHandler<RtpPacketsLostRefreshedEventArgs> PacketsLostRefreshed;

        /// <summary>
        /// Occurs when video dimension is refreshed.
        /// </summary>
        [ExtensionCapability(Lantedor.Media.Events.VideoFeedCapabilities.VideoDimensions)]
        event EventHandler<VideoDimensionRefreshedEventArgs> VideoDimensionRefreshed;

        #endregion

        #endregion Video Metadata
    }
}
