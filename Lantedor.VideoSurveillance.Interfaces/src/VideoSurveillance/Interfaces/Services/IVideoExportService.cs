using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Media.Imaging;
using Lantedor.Platform.Interfaces.Video;
using Lantedor.Synergis.Common.Interfaces.ArchiveTransfer;
using Lantedor.Synergis.Common.Interfaces.Export;
using Lantedor.Synergis.Routables.Actions;
using Lantedor.VideoSurveillance.Common;
using Lantedor.VideoSurveillance.Interfaces.Export;
using Lantedor.Workspace;
using Lantedor.Workspace.Services;

namespace Lantedor.VideoSurveillance.Interfaces.Services
{
    /// <summary>
    /// The export events use these named delegates rather than EventHandler&lt;T&gt;, so
    /// subscribers must match these exact signatures.
    /// </summary>
    public delegate void ExportStartedEventHandler(object sender, VideoExportStartedEventArgs e);
    /// <summary>
    /// Raised as progress notifications arrive during an export. Check IsProgressAvailable,
    /// IsBitRateAvailable and IsFrameRateAvailable before reading the matching figures.
    /// </summary>
    public delegate void ExportStatisticsReceivedEventHandler(object sender, VideoExportStatisticsReceivedEventArgs e);
    /// <summary>
    /// Raised once per sequence. ExportProcessCompleted signals that the whole batch has finished.
    /// </summary>
    public delegate void ExportCompletedEventHandler(object sender, VideoExportCompletedEventArgs e);
    /// <summary>
    /// Declared beside the export delegates but not used by any event of IVideoExportService.
    /// </summary>
    public delegate void DirectoryCopyStartedEventHandler(object sender, DirectoryCopyStartedEventArgs e);

    /// <summary>
    /// Represents a service exposes operations to export an export sequence.
    /// </summary>
    public interface IVideoExportService : IService, IWorkspaceExtension
    {
        /// <summary>
        /// When false, GetSupportedVideoExportFormat has nothing to offer and the export UI has no
        /// format to pick.
        /// </summary>
        bool HasExportFormats { get; }
        /// <summary>
        /// Read-only view of the export queue. Change it through Export, CancelExports and
        /// ClearExports, not directly.
        /// </summary>
        ReadOnlyObservableCollection<IVideoExportSequence> Sequences { get; }
        /// <summary>
        /// Tells whether export statistics carry a bit rate that can be shown.
        /// </summary>
        bool IsBitRateAvailable { get; }
        /// <summary>
        /// True while any sequence in the queue is exporting. The export dialog service uses this
        /// to refuse opening a second export.
        /// </summary>
        bool IsExportInProgress { get; }
        /// <summary>
        /// Tells whether export statistics carry a frame rate that can be shown.
        /// </summary>
        bool IsFrameRateAvailable { get; }
        /// <summary>
        /// Tells whether export statistics carry a progress value that can be shown.
        /// </summary>
        bool IsProgressAvailable { get; }

        /// <summary>
        /// Creates an export sequence for the media.
        /// </summary>
        IVideoExportSequence BuildVideoExportSequence(Guid camera, Guid archiverRoleSourceGuid, bool isIncident, bool isPrivacyProtectionRemoved, DateTimeRange exportRange, IArchiveSource archiverAgentSourceToUse = null);

        /// <summary>
        /// Creates an export sequence for the media.
        /// </summary>
        IVideoExportSequence BuildVideoExportSequence(Guid camera, Guid archiverRoleSourceGuid, bool isIncident, bool isPrivacyProtectionRemoved, DateTimeRange exportRange, PlaybackFilter playbackFilter, IArchiveSource archiverAgentSourceToUse = null);

        /// <summary>
        /// Creates a video export sequence from a content.
        /// </summary>
        IVideoExportSequence BuildVideoExportSequence(IContent content, BitmapSource thumbnail);

        /// <summary>
        /// Cancels a set of export flow.
        /// </summary>
        void CancelExports(IList<IVideoExportSequence> exports, bool deleteFiles);

        /// <summary>
        /// Removes all non-ongoing sequence from the queue.
        /// </summary>
        void ClearExports(IList<IVideoExportSequence> sequences);

        /// <summary>
        /// Returns all the file formats supported by export and conversion.
        /// </summary>
        /// <returns>A list of export format.</returns>
        List<IVideoExportFormat> GetSupportedVideoExportFormat();

        /// <summary>
        /// Starts the export process.
        /// </summary>
        void Export(IList<IVideoExportSequence> sequences);

        /// <summary>
        /// Invoked when a new export sequence was removed from the queue.
        /// </summary>
        event EventHandler<VideoExportSequenceRemovedEventArgs> ExportSequenceRemoved;

        /// <summary>
        /// Invoked when a sequence starts exporting.
        /// </summary>
        event ExportStartedEventHandler SequenceExportStarted;

        /// <summary>
        /// Invoked when an export progress notification is received.
        /// </summary>
        event ExportStatisticsReceivedEventHandler ExportStatisticsReceived;

        /// <summary>
        /// Invoked when a sequence has completed exporting.
        /// </summary>
        event ExportCompletedEventHandler ExportCompleted;

        /// <summary>
        /// Invoked when a sequence starts converted.
        /// </summary>
        event ConversionStartedEventHandler ConversionStarted;

        /// <summary>
        /// Invoked when a conversion progress notification is received.
        /// </summary>
        event ConversionStatisticsReceivedEventHandler ConversionStatisticsReceived;

        /// <summary>
        /// Invoked when a sequence has completed converting.
        /// </summary>
        event ConversionCompletedEventHandler ConversionCompleted;

        /// <summary>
        /// Invoked when all the exports have completed.
        /// </summary>
        event EventHandler ExportProcessCompleted;
    }
}
