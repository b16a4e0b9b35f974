using System;
using System.Collections.Generic;

namespace Lantedor.Synergis.Common.Interfaces.Tiles
{
    /// <summary>
    /// Arguments for a <see cref="SequenceListUpdated"/> event.
    /// </summary>
    public sealed class PlaybackSequenceListEventArgs : EventArgs
    {
        /// <summary>
        /// Whatever list the caller passes in is kept as given, with no copy. Later changes to that
        /// list, made by either side, show through SequenceList.
        /// </summary>
        private readonly List<IDateTimeRange> m_sequenceList;
        private readonly Guid m_camera;
        private readonly DateTime m_startTime;
        private readonly DateTime m_endTime;

        /// <summary>
        /// Gets list of sequences found on the archive.
        /// </summary>
        public List<IDateTimeRange> SequenceList
        {
            get
            {
                return m_sequenceList;
            }
        }

        /// <summary>
        /// Gets camera id.
        /// </summary>
        public Guid Camera
        {
            get
            {
                return m_camera;
            }
        }

        /// <summary>
        /// Gets requested start time.
        /// </summary>
        public DateTime StartTime
        {
            get
            {
                return m_startTime;
            }
        }

        /// <summary>
        /// Gets requested end time.
        /// </summary>
        public DateTime EndTime
        {
            get
            {
                return m_endTime;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PlaybackSequenceListEventArgs" /> class.
        /// </summary>
        public PlaybackSequenceListEventArgs()
        {
            // The empty form carries a null list. Handlers must check SequenceList for null before
            // they enumerate it.
            m_sequenceList = null;
            m_camera = Guid.Empty;
            m_startTime = DateTime.MinValue;
            // Both times are DateTime.MinValue here, so an event built this way has no requested
            // range.
            m_endTime = DateTime.MinValue;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PlaybackSequenceListEventArgs" /> class.
        /// </summary>
        /// <param name="camera">Camera.</param>
        /// <param name="start">Requested start time.</param>
        /// <param name="end">Requested end time.</param>
        /// <param name="sequenceList">List of sequences returned by the archive.</param>
        public PlaybackSequenceListEventArgs(Guid camera, DateTime start, DateTime end, List<IDateTimeRange> sequenceList)
        {
            // The requested start and end are kept apart from the sequences found, so handlers can
            // match a reply to the request that caused it.
            m_sequenceList = sequenceList;
            m_camera = camera;
            m_startTime = start;
            m_endTime = end;
        }
    }
}
