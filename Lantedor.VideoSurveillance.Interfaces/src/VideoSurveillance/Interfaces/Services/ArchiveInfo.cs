using System;
using System.Collections.Generic;

namespace Lantedor.VideoSurveillance.Interfaces.Services
{
    /// <summary>
    /// Information about the backup archives of a source.
    /// </summary>
    public sealed class ArchiveInfo
    {
        /// <summary>
        /// This list is the same instance that ArchiveFileInfos returns, so callers can change it
        /// directly. Entries added that way do not widen StartTime or EndTime.
        /// </summary>
        private readonly List<ArchiveFileInfo> m_archiveFileInfos = new List<ArchiveFileInfo>();

        /// <summary>
        /// Gets the archive files of this archive.
        /// </summary>
        public IList<ArchiveFileInfo> ArchiveFileInfos
        {
            get
            {
                return m_archiveFileInfos;
            }
        }

        /// <summary>
        /// Gets the archiver agent id.
        /// </summary>
        public Guid ArchiverAgentId { get; private set; }

        /// <summary>
        /// Gets the archive source id.
        /// </summary>
        public Guid ArchiveSourceId { get; private set; }

        /// <summary>
        /// Gets or sets the end time.
        /// </summary>
        public DateTime EndTime { get; set; }

        /// <summary>
        /// Gets the source id.
        /// </summary>
        public Guid SourceId { get; private set; }

        /// <summary>
        /// Gets the source name.
        /// </summary>
        public string SourceName { get; private set; }

        /// <summary>
        /// Gets or sets the start time.
        /// </summary>
        public DateTime StartTime { get; set; }

        /// <summary>
        /// Gets the time zone.
        /// </summary>
        public TimeZoneInfo Timezone { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ArchiveInfo" /> class.
        /// </summary>
        /// <param name="sourceId">The source id.</param>
        /// <param name="sourceName">The source name.</param>
        /// <param name="archiverSourceId">The archive source id.</param>
        /// <param name="archiverAgentId">The archiver agent id.</param>
        /// <param name="timezone">The time zone.</param>
        public ArchiveInfo(Guid sourceId, string sourceName, Guid archiverSourceId, Guid archiverAgentId, TimeZoneInfo timezone)
        {
            // StartTime and EndTime start as DateTime.MinValue. AddArchiveFileInfo treats MinValue
            // as "not yet set" for the start.
            SourceId = sourceId;
            SourceName = sourceName;
            ArchiverAgentId = archiverAgentId;
            ArchiveSourceId = archiverSourceId;
            Timezone = timezone;
        }

        /// <summary>
        /// Adds an archive file and widens the time range to cover it.
        /// </summary>
        /// <param name="path">The path of the archive file.</param>
        /// <param name="startTime">The start time.</param>
        /// <param name="endTime">The end time.</param>
        public void AddArchiveFileInfo(string path, DateTime startTime, DateTime endTime)
        {
            m_archiveFileInfos.Add(new ArchiveFileInfo(path, startTime, endTime));

            // On the first file, StartTime is still MinValue, which no real time is less than. The
            // MinValue check makes that first start time get taken. For example, files starting at
            // 10:00 and then 09:00 give a StartTime of 09:00.
            if (startTime < StartTime || StartTime == DateTime.MinValue)
            {
                StartTime = startTime;
            }

            // EndTime starts at MinValue, so the first end time is always greater and is taken.
            // The MaxValue check lets a later file replace an end that was set to MaxValue from
            // outside. For example, files ending at 11:00 and then 12:00 give an EndTime of 12:00.
            if (endTime > EndTime || EndTime == DateTime.MaxValue)
            {
                EndTime = endTime;
            }
        }
    }
}
