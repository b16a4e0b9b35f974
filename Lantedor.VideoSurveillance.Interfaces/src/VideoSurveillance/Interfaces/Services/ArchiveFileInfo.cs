using System;

namespace Lantedor.VideoSurveillance.Interfaces.Services
{
    /// <summary>
    /// Information about a single archive file.
    /// </summary>
    public sealed class ArchiveFileInfo
    {
        /// <summary>
        /// Gets the end time of the archive file.
        /// </summary>
        public DateTime EndTime { get; internal set; }

        /// <summary>
        /// Gets the path of the archive file.
        /// </summary>
        public string Path { get; private set; }

        /// <summary>
        /// Gets the start time of the archive file.
        /// </summary>
        public DateTime StartTime { get; internal set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ArchiveFileInfo" /> class.
        /// </summary>
        /// <param name="path">The path of the archive file.</param>
        /// <param name="startTime">The start time.</param>
        /// <param name="endTime">The end time.</param>
        public ArchiveFileInfo(string path, DateTime startTime, DateTime endTime)
        {
            // No check is made that startTime comes before endTime. The times have internal
            // setters, so only this assembly can change them afterwards.
            Path = path;
            StartTime = startTime;
            EndTime = endTime;
        }
    }
}
