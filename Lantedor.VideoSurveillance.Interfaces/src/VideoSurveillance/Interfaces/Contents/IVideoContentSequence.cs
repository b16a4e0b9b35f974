using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Media.Imaging;
using Lantedor.VideoSurveillance.Common;

namespace Lantedor.VideoSurveillance.Interfaces.Contents
{
    /// <summary>
    /// Interface for a driver export component, also a sort of multiplicator for export,
    /// allows multiple video streams to be exported from a multi-stream content
    /// </summary>
    public interface IVideoContentSequence
    {
        /// <summary>
        /// Gets or sets the guid that refers to the archive source of this pseudo-camera.
        /// </summary>
        Guid ArchiveSourceGuid { get; set; }

        /// <summary>
        /// Gets or sets the start time of the sequence.
        /// </summary>
        DateTime BeginTime { get; set; }

        /// <summary>
        /// Gets the camera entity identifier.
        /// </summary>
        /// <value>The entity id.</value>
        Guid CameraGuid { get; }

        /// <summary>
        /// Gets or sets the end time of the sequence.
        /// </summary>
        DateTime EndTime { get; set; }

        /// <summary>
        /// Sequence unique identifier
        /// </summary>
        Guid Id { get; }

        /// <summary>
        /// Gets or sets a value indicating whether the export times for this impulsion are valid
        /// </summary>
        bool IsTimeValid { get; set; }

        /// <summary>
        /// Preview snapshot thumbnail
        /// </summary>
        BitmapSource PreviewSnaphshotThumbnail { get; set; }

        /// <summary>
        /// Stream identifier.
        /// </summary>
        /// <value>The entity id.</value>
        string StreamId { get; }
    }
}
