using System;
using System.Collections.Generic;
using System.Security;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.Services;
using Lantedor.VideoSurveillance.Common;
using Lantedor.VideoSurveillance.Interfaces.Contents;
using Lantedor.VideoSurveillance.Interfaces.Export;
using Lantedor.VideoSurveillance.Interfaces.Services;

namespace Lantedor.Synergis.Common.Interfaces.Export
{
    /// <summary>
    /// Represents a sequence that can or is beeing exported.
    /// </summary>
    public interface IVideoExportSequence : IVideoContentSequence
    {
        /// <summary>
        /// Progress notification
        /// </summary>
        event EventHandler ProgressChanged;

        /// <summary>
        /// The source from which exported footage is coming
        /// </summary>
        IArchiveSource ArchiveSource { get; }

        /// <summary>
        /// Playback filter
        /// </summary>
        PlaybackFilter PlaybackFilter { get; }

        /// <summary>
        /// Gets the name of the camera.
        /// </summary>
        string CameraName { get; }

        /// <summary>
        /// Gets the ID of the camera's timezone
        /// </summary>
        TimeZoneInfo CameraTimeZone { get; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance can re-export.
        /// </summary>
        bool CanReExport { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is password protected.
        /// </summary>
        bool IsPasswordProtected { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is privacy protected.
        /// </summary>
        bool IsPrivacyProtected { get; set; }

        /// <summary>
        /// Gets or sets the password to protect the exported video.
        /// </summary>
        /// <value>The password.</value>
        SecureString Password { get; set; }

        /// <summary>
        /// Gets or sets the text overlay
        /// </summary>
        string TextOverlay { get; set; }

        /// <summary>
        /// Gets or sets the description of the export.
        /// </summary>
        /// <value>The file description.</value>
        string Description { get; set; }

        /// <summary>
        /// Gets or sets the destination for the export. This path does not contain the file name, only the directory name.
        /// </summary>
        /// <value>The file name of the destination.</value>
        string DestinationPath { get; set; }

        /// <summary>
        /// Duration of the incident
        /// </summary>
        TimeSpan ExportDuration { get; set; }

        /// <summary>
        /// Returns a string describing the duration of the export.
        /// </summary>
        string ExportDurationString { get; }

        /// <summary>
        /// Gets the user friendly message of the error that caused this export to fail.
        /// </summary>
        string ErrorDescription { get; set; }

        /// <summary>
        /// Gets or sets the GUID of the camera that is linked to this export source
        /// </summary>
        Guid ExternalCameraGuid { get; }

        /// <summary>
        /// Returns the path of the file on disk.
        /// </summary>
        string FilePath { get; set; }

        /// <summary>
        /// Indicates whether an error has occurred during the export process.
        /// </summary>
        bool HasError { get; }

        /// <summary>
        /// Gets a value indicating whether this item result is started.
        /// </summary>
        bool IsStarted { get; }

        /// <summary>
        /// Gets the length.
        /// </summary>
        TimeSpan Length { get; }

        /// <summary>
        /// Gets or sets the options of the current export format
        /// </summary>
        IVideoExportFormatOptions Options { get; set; }

        /// <summary>
        /// Gets or sets the current export format
        /// </summary>
        IVideoExportFormat ExportFormat { get; set; }

        /// <summary>
        /// Gets the progress currently attained by the export engine to complete the creation of the file.
        /// </summary>
        double Progress { get; set; }

        /// <summary>
        /// Gets or sets the status of the object
        /// </summary>
        VideoExportState State { get; set; }

        /// <summary>
        /// Gets or sets the status.
        /// </summary>
        /// <value>The status.</value>
        string Status { get; set; }

        /// <summary>
        /// Gets or sets the video conversion state.
        /// </summary>
        /// <value>The video conversion state.</value>
        VideoConversionState VideoConversionState { get; set; }

        /// <summary>
        /// Gets or sets the video encryption status.
        /// </summary>
        /// <value>The video encryption status.</value>
        VideoEncryptionStatus VideoEncryptionStatus { get; set; }

        /// <summary>
        /// Gets or sets the export video state.
        /// </summary>
        VideoExportState VideoExportState { get; set; }

        /// <summary>
        /// Gets or sets the data that can be embedded to an exported file.
        /// </summary>
        /// <value>The data that can be embedded to an exported file.</value>
        string PackageData { get; set; }

        /// <summary>
        /// Gets or sets the name of the export.
        /// </summary>
        /// <value>The export filename.</value>
        string ExportFileName { get; set; }

        /// <summary>
        /// Indicates if the export filename is customizable.
        /// </summary>
        /// <returns>True if customizable, false otherwise.</returns>
        bool IsFileRenameAllowed { get; }

        /// <summary>
        /// Sub list of export sequence when the sequence is part of an incident container
        /// </summary>
        /// <value>
        /// The sub sequences.
        /// </value>
        List<IVideoExportSequence> SubSequences { get; set; }

        /// <summary>
        /// Indicates if the sequence is from an incident
        /// </summary>
        bool IsIncident { get; }

        /// <summary>
        /// Indicates if this sequence should be exported in sequential mode (every 10 sec)
        /// </summary>
        bool IsSequential { get; set; }

        /// <summary>
        /// Stores the id that corresponds to the tile (multi-video) from  which this sequence come from.
        /// </summary>
        int TileId { get; set; }

        /// <summary>
        /// Indicates if this is a video file sequence (given from a file)
        /// </summary>
        bool IsVideoFileConversion { get; }

        /// <summary>
        /// Indicates that we have selected the original video for export
        /// </summary>
        bool IsOriginalVideoSelected { get; }

        /// <summary>
        /// Indicates that we are converting a G64X file.  This property is only used by the Export Report.
        /// </summary>
        bool IsG64XVideoFileConversion { get; set; }

        /// <summary>
        /// Indicates if this export has multiple camera
        /// </summary>
        bool HasMultipleCamera { get; set; }

        /// <summary>
        /// Used to notify the user when a export is finished or has failed.
        /// </summary>
        bool DisplayNotification { get; set; }

        /// <summary>
        /// Used to specify the context of the History event to save
        /// </summary>
        string Context { get; set; }

        /// <summary>
        /// Gets or sets the name of the authorizing user to be recorded for history purposes
        /// </summary>
        string AuthorizingUserName { get; set; }

        /// <summary>
        /// Returns the final export result of the export sequence.
        /// </summary>
        /// <returns>The result of the export.</returns>
        Result GetFinalExportResult();
    }
}
