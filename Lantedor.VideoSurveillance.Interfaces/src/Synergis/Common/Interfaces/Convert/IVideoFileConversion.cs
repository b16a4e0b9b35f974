using System;
using System.Security;
using Lantedor.Synergis.Common.Interfaces.Services;

namespace Lantedor.Synergis.Common.Interfaces.Convert
{
    /// <summary>
    /// Represents a conversion process
    /// </summary>
    public interface IVideoFileConversion
    {
        /// <summary>
        /// Contains options that will be used when converting a video file
        /// </summary>
        IVideoConversionOptions ConversionOptions { get; set; }

        /// <summary>
        /// Gets or sets the destination for the video file conversion.
        /// </summary>
        /// <value>The file name of the destination.</value>
        string Destination { get; set; }

        /// <summary>
        /// Duration of the incident
        /// </summary>
        TimeSpan Duration { get; set; }

        /// <summary>
        /// Gets the user friendly message of the error that caused this export to fail.
        /// </summary>
        string ErrorMessage { get; set; }

        /// <summary>
        /// Gets or sets the description of the export.
        /// </summary>
        /// <value>The file description.</value>
        string Description { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance can re-export.
        /// </summary>
        bool CanReExport { get; set; }

        /// <summary>
        /// Gets or sets the text overlay
        /// </summary>
        string TextOverlay { get; set; }

        /// <summary>
        /// Returns the file name.
        /// </summary>
        string FilePath { get; set; }

        /// <summary>
        /// Gets or sets the progress.
        /// </summary>
        /// <value>The progress.</value>
        double Progress { get; set; }

        /// <summary>
        /// Returns a string describing size of files for conversion.
        /// </summary>
        string Size { get; set; }

        /// <summary>
        /// Gets or sets source video file path
        /// </summary>
        string SourceFilePath { get; set; }

        /// <summary>
        /// Gets or sets the state.
        /// </summary>
        /// <value>The state.</value>
        VideoConversionState State { get; set; }

        /// <summary>
        /// Gets or sets the status.
        /// </summary>
        /// <value>The status.</value>
        string Status { get; set; }

        /// <summary>
        /// Extraction start date & time.
        /// </summary>
        DateTime StartTime { get; set; }

        /// <summary>
        /// Extraction end date & time.
        /// </summary>
        DateTime EndTime { get; set; }

        /// <summary>
        /// Gets or sets the password to protect the exported video.
        /// </summary>
        /// <value>The password.</value>
        SecureString Password { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is password protected.
        /// </summary>
        bool IsPasswordProtected { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is privacy protected.
        /// </summary>
        bool IsPrivacyProtected { get; set; }

        /// <summary>
        /// Video file format for conversion.
        /// </summary>
        VideoFormat ConversionOutput { get; set; }

        /// <summary>
        /// Camera timezone
        /// </summary>
        TimeZoneInfo CameraTimeZone { get; set; }
    }
}
