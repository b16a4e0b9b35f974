using System;
using System.Collections.Generic;
using System.Net;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Lantedor.Media.Common;
using Lantedor.Sentinel.Common.Config.Enumerations;
using Lantedor.Sentinel.Common.Interfaces.Video;
using Lantedor.Synergis.Common.Config.Enumerations;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Common.Interfaces.Export;
using Lantedor.Synergis.Common.Interfaces.Video;
using Lantedor.VideoSurveillance.Common;
using Lantedor.VideoSurveillance.Common.Enumerations;
using NetworkTransports = Lantedor.Sentinel.Common.Config.Enumerations.NetworkTransports;

namespace Lantedor.Synergis.Common.Interfaces.Tiles
{
    /// <summary>
    /// Provides a video content.
    /// </summary>
    /// <remarks>VideoContent classes need to notify the TileHelper of important state variable changes
    /// for any clients that are listening.</remarks>
    public interface IVideoContent : IEntityContent, IPlaybackContent
    {
        /// <summary>
        /// Blocking status changed
        /// </summary>
        event EventHandler IsBlockedChanged;
        /// <summary>
        /// Video Information state Changed State
        /// </summary>
        event EventHandler ShowVideoInformationChanged;
        /// <summary>
        /// Looping changed
        /// </summary>
        event EventHandler IsLoopingChanged;
        /// <summary>
        /// Overlay status changed
        /// </summary>
        event EventHandler OverlayDisplayModeChanged;
        /// <summary>
        /// Playback speed changed
        /// </summary>
        event EventHandler PlaybackSpeedChanged;
        /// <summary>
        /// Playback source changed
        /// </summary>
        event EventHandler PlaybackSourceChanged;
        /// <summary>
        /// ptz lock changed
        /// </summary>
        event EventHandler PtzLockOwnerChanged;
        /// <summary>
        /// State changed
        /// </summary>
        event EventHandler StateChanged;
        /// <summary>
        /// Selection changed
        /// </summary>
        event EventHandler SelectionChanged;
        /// <summary>
        /// Send a PTZ command
        /// </summary>
        event PTZCommandEventHandler PTZCommand;
        /// <summary>
        /// Toggles the digital zoom mode.
        /// </summary>
        event EventHandler ToggleDigitalZoomCommand;
        /// <summary>
        /// Performs a digital zoom to the specified region.
        /// </summary>
        event EventHandler<EventArgs<Rect>> DigitalZoomToRegionCommand;

        /// <summary>
        /// Performs a dewarped PTZ to specified region.
        /// </summary>
        event EventHandler<EventArgs<List<IDigitalPtzCoordinates>>> DigitalPtzToCoordinatesCommand;

        /// <summary>
        /// Performs a generic digital PTZ command: zoom, ptz or tail
        /// </summary>
        event PTZCommandEventHandler DigitalPtzCommand;
        /// <summary>
        /// VideoMode Changed
        /// </summary>
        event EventHandler VideoModeChanged;
        /// <summary>
        /// Notify that video time change in tuner panel.
        /// </summary>
        event EventHandler<bool> VideoTimeChanged;
        /// <summary>
        /// Stream dimension changed.
        /// </summary>
        event EventHandler StreamDimensionChanged;
        /// <summary>
        /// Notify content view that StreamType has changed.
        /// </summary>
        event EventHandler StreamUsageChanged;
        /// <summary>
        /// View window changed.
        /// </summary>
        event EventHandler<ViewWindowChangedEventArgs> ViewWindowChanged;
        /// <summary>
        /// Timeline range changed.
        /// </summary>
        event EventHandler TimelineRangeChanged;
        /// <summary>
        /// Running state having changed.
        /// </summary>
        event EventHandler RunningStateChanged;
        /// <summary>
        /// SequenceTable changed.
        /// </summary>
        event PlaybackSequenceListReceivedEventHandler PlaybackSequenceListReceived;
        /// <summary>
        /// Buffer of a video playback is ready.
        /// </summary>
        event EventHandler PlaybackBufferReady;
        /// <summary>
        /// Notify view that synchro mode has changed so we can refresh the sequence video observable
        /// </summary>
        event EventHandler SynchronizeVideoChanged;
        /// <summary>
        /// Notify view to seek the next event in the incident attached data list
        /// </summary>
        event EventHandler SeekNextEvent;
        /// <summary>
        /// Notify view to seek the previous event in the incident attached data list
        /// </summary>
        event EventHandler SeekPreviousEvent;
        /// <summary>
        /// Notify view that we restored View Window
        /// </summary>
        event EventHandler<ViewWindowRestoredEventArgs> ViewVindowRestored;
        /// <summary>
        /// Notify view that the blocked regions are updated
        /// </summary>
        event EventHandler BlockCameraUpdated;
        /// <summary>
        /// View local lens.
        /// </summary>
        event EventHandler LensDiscovered;
        /// <summary>
        /// Dewarped zone position is changed.
        /// </summary>
        event EventHandler<EventArgs<PathGeometry>> DewarpedZoneChanged;

        /// <summary>
        /// Dewarpable zone position is changed.
        /// </summary>
        event EventHandler<EventArgs<EllipseGeometry>> DewarpableZoneChanged;

        /// <summary>
        /// Dewarped position is changed.
        /// </summary>
        event EventHandler<DigitalPtzCoordinatesChangedEventArgs> DewarpedPositionChanged;

        /// <summary>
        /// Zooms have changed
        /// </summary>
        event EventHandler<EventArgs> ZoomChanged;

        /// <summary>
        /// Ptz has changed
        /// </summary>
        event EventHandler PtzChanged;

        /// <summary>
        /// Tailing has changed
        /// </summary>
        event EventHandler TailingChanged;

        /// <summary>
        /// DigitalZoom has changed
        /// </summary>
        event EventHandler DigitalZoomChanged;

        /// <summary>
        /// DigitalPtz has changed
        /// </summary>
        event EventHandler DigitalPtzChanged;

        /// <summary>
        /// The specified playback range in playback mode has reachered its end
        /// </summary>
        event EventHandler SpecificRangeEndReached;

        /// <summary>
        /// A new bookmark has been added to a video file
        /// </summary>
        event EventHandler VideoFileBookmarkAddedEvent;

        /// <summary>
        /// Auxiliary recording context menu is about to be requested
        /// </summary>
        event EventHandler AuxiliaryRecordingContextMenuRequested;

        /// <summary>
        /// Gets or sets a value indicating whether this instance can listen
        /// </summary>
        /// <value><c>true</c> if this instance can listen; otherwise, <c>false</c>.</value>
        bool CanListen { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether this instance can talk.
        /// </summary>
        /// <value><c>true</c> if this instance can talk; otherwise, <c>false</c>.</value>
        bool CanTalk { get; set; }
        /// <summary>
        /// Sets the viewer rendering the video.
        /// </summary>
        IVideoViewer VideoViewer { set; }
        /// <summary>
        /// Gets the camera which the video is representing.
        /// </summary>
        /// <value></value>
        /// <returns>The camera.</returns>
        Guid Camera { get; }
        /// <summary>
        /// Gets a value indicating whether this instance is playback available.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is playback available; otherwise, <c>false</c>.
        /// </value>
        bool IsPlaybackAvailable { get; }
        /// <summary>
        /// Check if the user requested to see the original video.
        /// </summary>
        bool IsOriginalVideoRequested { get; }
        /// <summary>
        /// Get a value indicating if we are in federation
        /// </summary>
        bool IsFederated { get; }

        /// <summary>
        /// Gets a value indicating whether this instance is for a plugin camera.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is for a plugin camera; otherwise, <c>false</c>.
        /// </value>
        bool IsPluginCamera { get; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is stream usage default.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is stream usage default; otherwise, <c>false</c>.
        /// </value>
        bool IsStreamUsageDefault { get; set; }

        /// <summary>
        /// Returns a bool indicating if <see cref="AddBookmark"/> can be called
        /// </summary>
        bool CanAddBookmark { get; }

        /// <summary>
        /// Gets a flag indicating if the content can export its video.
        /// </summary>
        /// <returns>true if the content supports export.</returns>
        bool CanExportVideo { get; }

        /// <summary>
        /// Gets a bool indicating if audio can be used.
        /// </summary>
        bool CanUseAudio { get; }

        /// <summary>
        /// Gets a bool indicating if a camera supports manual recording.
        /// </summary>
        bool CanRecordManually { get; }

        /// <summary>
        /// Gets a value indicating whether this view supports saving and printing snapshots.
        /// </summary>
        /// <value><c>true</c> if this view can save and print snapshots; otherwise, <c>false</c>.</value>
        bool CanSaveAndPrintSnapshots { get; }

        /// <summary>
        /// Gets a bool indicating if the stream statistics can be shown.
        /// </summary>
        bool CanShowStreamStatistics { get; }

        /// <summary>
        /// Gets the client network.
        /// </summary>
        /// <value>The client network.</value>
        Guid ClientNetwork { get; }
        
        /// <summary>
        /// Gets or sets a value indicating whether this instance is running.
        /// </summary>
        /// <value><c>true</c> if this instance is running; otherwise, <c>false</c>.</value>
        bool IsRunning { get; set; }
        /// <summary>
        /// Gets or sets the recording.
        /// </summary>
        /// <value>The recording status.</value>
        RecordingState Recording { get; set; }

        /// <summary>
        /// Gets or sets the type of the overlay display mode.
        /// </summary>
        OverlayDisplayMode OverlayDisplayMode { get; set; }
        
        /// <summary>
        /// Gets or sets a value indicating whether this instance is blocked view status.
        /// </summary>
        /// <value><c>true</c> if this instance is blocked; otherwise, <c>false</c>.</value>
        bool IsBlocked { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether this instance is the digital Ptz.
        /// </summary>
        /// <value><c>true</c> for digital Ptz; otherwise, <c>false</c>.</value>
        bool IsDigitalPtz { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether this instance is the digital zoom.
        /// </summary>
        /// <value><c>true</c> for digital zoom; otherwise, <c>false</c>.</value>
        bool IsDigitalZoomActive { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether this instance is tailing.
        /// </summary>
        /// <value><c>true</c> for tailing; otherwise, <c>false</c>.</value>
        bool IsTailingActivated { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether this instance is PTZ.
        /// </summary>
        /// <value><c>true</c> if this instance is PTZ; otherwise, <c>false</c>.</value>
        bool IsPtz { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether this instance is native.
        /// </summary>
        /// <value><c>true</c> if this instance is native; otherwise, <c>false</c>.</value>
        bool IsNative { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether the PTZ is locked.
        /// </summary>
        /// <value><c>true</c> if the PTZ is locked; otherwise, <c>false</c>.</value>
        bool IsPtzLocked { get; set; }
        /// <summary>
        /// Gets or sets the ptz capabilities.
        /// </summary>
        /// <value>The ptz capabilities.</value>
        IPTZCapabilities PTZCapabilities { get; set; }
        /// <summary>
        /// Gets or sets the Ptz lock owner app.
        /// </summary>
        /// <value>The Ptz lock owner app.</value>
        Guid PtzLockOwnerApp { get; set; }
        /// <summary>
        /// Gets or sets the Ptz lock owner.
        /// </summary>
        /// <value>The Ptz lock owner.</value>
        Guid PtzLockOwner { get; set; }
        /// <summary>
        /// Gets or sets the bit rate.
        /// </summary>
        double BitRate { get; set; }
        /// <summary>
        /// Gets or sets the frame rate.
        /// </summary>
        int FrameRate { get; set; }
        /// <summary>
        /// Gets or sets the buffering percentage.
        /// </summary>
        int BufferingPercentage { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is looping.
        /// </summary>
        /// <value><c>true</c> if this instance is looping; otherwise, <c>false</c>.</value>
        bool IsLooping { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether this instance is paused.
        /// </summary>
        /// <value><c>true</c> if this instance is paused; otherwise, <c>false</c>.</value>
        bool IsPaused { get; set; }
        /// <summary>
        /// Gets or sets the playback speed.
        /// </summary>
        /// <value>The playback speed.</value>
        double PlaybackSpeed { get; set; }
        /// <summary>
        /// Gets or sets the state of the content.
        /// </summary>
        /// <value>The state.</value>
        VideoState State { get; set; }
        /// <summary>
        /// Gets or sets the video mode of the content.
        /// </summary>
        /// <value>The video mode.</value>
        VideoMode VideoMode { get; set; }
        /// <summary>
        /// Gets or sets the type of the stream.
        /// </summary>
        /// <value>The type of the stream.</value>
        StreamUsage StreamUsage { get; set; }
        /// <summary>
        /// Gets or sets the size of the stream.
        /// </summary>
        /// <value>The size of the stream.</value>
        Size StreamDimension { get; set; }
        /// <summary>
        /// Frame's width and height. Unchanged if rotated.
        /// </summary>
        Size RenderingDimension { get; set; }
        /// <summary>
        /// Frame's width and height. Width and height are swapped if rotated.
        /// </summary>
        Size TransformedDimension { get; set; }
        /// <summary>
        /// Gets or sets the video time.
        /// </summary>
        /// <value>The video time.</value>
        DateTime VideoTime { get; set; }
        /// <summary>
        /// Gets or sets a value indicating the window to view within the video frame
        /// </summary>
        Rect ViewWindow { get; set; }
        /// <summary>
        /// Gets or sets a value indicating the coordinates of the zoomed-in,
        /// dewarped region.
        /// </summary>
        DigitalPtzCoordinates DigitalPtzCoordinates { get; set; }
        /// <summary>
        /// Gets or sets the viewing mode.
        /// </summary>
        /// <value>The viewing mode.</value>
        ViewingMode ViewingMode { get; set; }
        /// <summary>
        /// Gets or sets a flag indicating that digital zoom, ptz and tail are indicating the max zoom
        /// </summary>
        bool IsFixedZoom { get; set; }
        /// <summary>
        /// Gets or sets a flag indicating that the user cannot ptz, digital zoom or tail
        /// </summary>
        bool IsFixedZoomManipulationAllowed { get; set; }
        /// <summary>
        /// Returns <c>true</c> if a view window has been stored
        /// </summary>
        /// <returns></returns>
        bool HasStoredViewWindow { get; }
        /// <summary>
        /// Gets or sets a value indicating the sequence list in playback
        /// </summary>
        List<IDateTimeRange> PlaybackSequenceList { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether [synchronize video].
        /// </summary>
        bool SynchronizeVideo { get; set; }
        /// <summary>
        /// Gets a value indicating whether smooth reverse is supported.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if smooth reverse is supported; otherwise, <c>false</c>.
        /// </value>
        bool IsSmoothReverseSupported { get; }
        /// <summary>
        /// Gets a value indicating whether frame by frame is supported.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if frame by frame is supported; otherwise, <c>false</c>.
        /// </value>
        bool IsFrameByFrameSupported { get; }
        /// <summary>
        /// Gets a value indicating whether this video content supports looping in playback mode.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if looping is possible; otherwise, <c>false</c>.
        /// </value>
        bool IsLoopPlaybackSupported { get; }
        /// <summary>
        /// Gets a value indicating whether PTZ is supported in playback mode.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if PTZ is supported in playback; otherwise, <c>false</c>.
        /// </value>
        bool IsPtzInPlaybackSupported { get; }
        /// <summary>
        /// Gets a value indicating whether slow motion in playback mode is supported.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if slow motion is supported; otherwise, <c>false</c>.
        /// </value>
        bool IsSlowMotionSupported { get; }
        /// <summary>
        /// Gets or sets the type of the encoding.
        /// </summary>
        /// <value>The type of the encoding.</value>
        VideoEncodingType EncodingType { get; set; }
        /// <summary>
        /// Gets or sets the source ip.
        /// </summary>
        /// <value>The source ip.</value>
        EndPoint SourceIp { get; set; }
        /// <summary>
        /// Gets or sets the multicast ip if a unicast session was established
        /// </summary>
        IPEndPoint MulticastIp { get; set; }
        /// <summary>
        /// Gets or sets the lost RTP packets.
        /// </summary>
        /// <value>The lost RTP packets.</value>
        long RtpPacketLost { get; set; }
        /// <summary>
        /// Gets or sets the network transport.
        /// </summary>
        /// <value>The network transport.</value>
        NetworkTransports NetworkTransport { get; set; }
        /// <summary>
        /// Indicates if this video content is part of a live sequence
        /// </summary>
        bool IsPartOfALiveSequence { get; }
        /// <summary>
        /// Gets or sets the sequential playback content.
        /// </summary>
        /// <value>The sequential playback content.</value>
        ISequentialPlaybackContent SequentialPlaybackContent { get; set; }
        /// <summary>
        /// Indicates if this video content is part of a sequential playback
        /// </summary>
        bool IsPartOfASequentialPlayback { get; }
        /// <summary>
        /// Gets or sets the GUID of the attached incident (needed to support video that was converted with the new Video File Converter)
        /// </summary>
        Guid AttachedIncident { get; set; }
        /// <summary>
        /// Gets or sets the IVideosource used in playback.
        /// </summary>
        IArchiveSource PlaybackSource { get; set; }
        /// <summary>
        /// Used to determine if the tile in live mode or not, can show the proper information.
        /// </summary>
        bool CanDisplayVideo { get; set; }
        /// <summary>
        /// Specify a playback range when playing back a range.
        /// </summary>
        IDateTimeRange SpecificPlaybackRange { get; set; }
        /// <summary>
        /// Gets value indicating whether tile content has thumbnail activated.
        /// </summary>
        bool IsThumbnailActivated { get; set; }
        /// <summary>
        /// Gets a value indicating if the this tile relates to rewind mode.
        /// </summary>
        bool IsRewind { get; }
        /// <summary>
        /// Gets or sets playback source uri. This is used when playing back any content outside of domain.
        /// </summary>
        string PlaybackSourceUri { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether archives from redundancy/forensic/etc are accessible
        /// </summary>
        bool CanAccessAdvancedArchiving { get; set; }
        /// <summary>
        /// Gets or sets the archive origin filter.
        /// </summary>
        List<Guid> ArchiveOriginFilter { get; set; }
        /// <summary>
        /// Gets or sets the stream usage filter.
        /// </summary>
        Guid? StreamUsageFilter { get; set; }
        /// <summary>
        /// Gets or sets the playback source type to filter.
        /// </summary>
        PlaybackSourceType? PlaybackSourceTypeFilter { get; set; }
        /// <summary>
        /// Gets or sets the playback source id to filter.
        /// </summary>
        Guid? PlaybackSourceIdFilter { get; set; }
        /// <summary>
        /// Gets a value indicating whether the tile supports a graphic timline (Other than BasicVideoTile)
        /// </summary>
        bool SupportsTimeline { get; }
        /// <summary>
        /// Forced IP used in the request PlayVideo. Test only.
        /// </summary>
        IPEndPoint LockedIpSource { get; set; }
        /// <summary>
        /// List of IPs to test
        /// </summary>
        List<IPEndPoint> StreamSources { get; set; }
        /// <summary>
        /// Indicates we should show a plugin conflict notification 
        /// </summary>
        bool ShouldShowConflict { get; set; }

        /// <summary>
        /// Adds a bookmark at the current video time.
        /// </summary>
        void AddBookmark();
        /// <summary>
        /// Starts the playback at the specified time.
        /// </summary>
        void ApplyPlayback(DateTime dt);
        /// <summary>
        /// Starts the playback of the specified range.
        /// </summary>
        void ApplyPlayback(DateTime dtBegin, DateTime dtEnd);
        /// <summary>
        /// Evaluates the visibility of the digital zoom.
        /// </summary>
        Visibility EvaluateDigitalZoomVisibility();
        /// <summary>
        /// Evaluates the visibility of the digital PTZ.
        /// </summary>
        Visibility EvaluateDigitalPtzVisibility();
        /// <summary>
        /// Forces a seek to the specified time.
        /// </summary>
        void ForceSeek(DateTime dt);
        /// <summary>
        /// Forces a seek to the specified time with an offset.
        /// </summary>
        void ForceSeek(DateTime dt, TimeSpan offset);
        /// <summary>
        /// Plays the video forward.
        /// </summary>
        void Forward();
        /// <summary>
        /// Indicates whether video is available at the specified time.
        /// </summary>
        bool HasVideo(DateTime time);
        /// <summary>
        /// Sets the video time of the displayed frame.
        /// </summary>
        void SetVideoTime(DateTime frameTime, Generation generation);
        /// <summary>
        /// Starts the manual recording.
        /// </summary>
        bool StartRecording();
        /// <summary>
        /// Starts a recording for a live bookmark.
        /// </summary>
        bool StartLiveBookmarkRecording();
        /// <summary>
        /// Stops the manual recording.
        /// </summary>
        void StopRecording();
        /// <summary>
        /// Stores the current view window.
        /// </summary>
        void StoreViewWindow();
        /// <summary>
        /// Restores the stored view window.
        /// </summary>
        void RestoreViewWindow();
        /// <summary>
        /// Gets a snapshot of the video.
        /// </summary>
        BitmapSource GetSnapshot(bool writeInfo, bool writeAddtionalInfo);
        /// <summary>
        /// Gets a snapshot of the video with the specified size.
        /// </summary>
        BitmapSource GetSnapshot(Size? size);
        /// <summary>
        /// Gets a snapshot of the video with the specified size.
        /// </summary>
        BitmapSource GetSnapshot(Size? size, bool enforcePrivilege);
        /// <summary>
        /// Resumes the video.
        /// </summary>
        void Resume();
        /// <summary>
        /// Pauses the video.
        /// </summary>
        void Pause();
        /// <summary>
        /// Plays the video in reverse.
        /// </summary>
        void Rewind();
        /// <summary>
        /// Goes to the next frame.
        /// </summary>
        void NextFrame();
        /// <summary>
        /// Goes to the previous frame.
        /// </summary>
        void PreviousFrame();
        /// <summary>
        /// Sends a PTZ command.
        /// </summary>
        void ControlPTZ(VideoPTZCommand command, int arg1, int arg2);
        /// <summary>
        /// Notifies that the timeline range has changed.
        /// </summary>
        void NotifyTimelineRangeChanged();
        /// <summary>
        /// Registers an additional surface on which the video is rendered.
        /// </summary>
        void RegisterAdditionnalRenderingSurface(Canvas renderingSurface);
        /// <summary>
        /// Begins to get the video cache.
        /// </summary>
        IAsyncResult BeginGetVideoCache(AsyncCallback callback, object state);
        /// <summary>
        /// Ends to get the video cache.
        /// </summary>
        List<IDateTimeRange> EndGetVideoCache(IAsyncResult asyncResult);
        /// <summary>
        /// Shows the diagnostic information.
        /// </summary>
        void ShowDiagnosticInformation();
        /// <summary>
        /// Goes to the next event.
        /// </summary>
        void NextEvent();
        /// <summary>
        /// Goes to the previous event.
        /// </summary>
        void PreviousEvent();
        /// <summary>
        /// Loops over the specified selection.
        /// </summary>
        void SetLooping(DateTime dtSelectionStart, DateTime dtSelectionEnd);
        /// <summary>
        /// Notifies that the blocked regions are updated.
        /// </summary>
        void NotifyBlockCameraUpdated();
        /// <summary>
        /// Notifies that a lens was discovered.
        /// </summary>
        void NotifyLensDiscovered();
        /// <summary>
        /// Notifies that the dewarped zone has changed.
        /// </summary>
        void NotifyDewarpedZoneChanged(PathGeometry dewarpedZone);
        /// <summary>
        /// Notifies that the dewarpable zone has changed.
        /// </summary>
        void NotifyDewarpableZoneChanged(EllipseGeometry dewarpableZoneRatio);
        /// <summary>
        /// Notifies that the dewarped position has changed.
        /// </summary>
        void NotifyDewarpedPositionChanged(DigitalPtzCoordinatesChangedEventArgs panTiltZoom);
        /// <summary>
        /// Notifies that the playback buffer is ready.
        /// </summary>
        void NotifyPlaybackBufferReady();
        /// <summary>
        /// Notifies that the specific playback range has reached its end.
        /// </summary>
        void NotifySpecificRangeEndReached();
        /// <summary>
        /// Raises the zoom changed notification.
        /// </summary>
        void TriggerZoomChanged();
        /// <summary>
        /// Shows the specified exception.
        /// </summary>
        void ShowException(Exception exception);
        /// <summary>
        /// Gets the blocking ranges of the camera.
        /// </summary>
        List<CameraBlockingRange> BlockCameraRanges { get; }
        /// <summary>
        /// Gets the lens of the video.
        /// </summary>
        ILens VideoLens { get; }
        /// <summary>
        /// Creates a snapshot content from this video content.
        /// </summary>
        IVideoSnapshotContent CreateSnapshotContent();
    }
}
