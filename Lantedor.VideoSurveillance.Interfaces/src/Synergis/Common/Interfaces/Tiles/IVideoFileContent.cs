using System;
using Lantedor.Platform.Interfaces.Video;

namespace Lantedor.Synergis.Common.Interfaces.Tiles
{
    /// <summary>
    /// Provides a video content.
    /// </summary>
    /// <remarks>VideoContent classes need to notify the TileHelper of important state variable changes
    /// for any clients that are listening.</remarks>
    public interface IVideoFileContent : IVideoContent
    {
        /// <summary>
        /// Gets the video file.
        /// </summary>
        /// <value>
        /// The video file.
        /// </value>
        IVideoFile VideoFile { get; }

        /// <summary>
        /// Gets the source of the video file
        /// </summary>
        Guid Source { get; }

        /// <summary>
        /// Gets the collection of the video file
        /// </summary>
        Guid Collection { get; }

        /// <summary>
        /// Indicates this video is using a source that can be converted as part of an incident
        /// </summary>
        bool CanConvertVideo { get; }

        /// <summary>
        /// Returns the export sequence in a BeginTime, EndTime format
        /// </summary>
        bool ExtractExportRange(out DateTime beginTime, out DateTime endTime);
    }
}
