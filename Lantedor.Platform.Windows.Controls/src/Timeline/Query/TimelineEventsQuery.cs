using System;
using Lantedor.Synergis.Common.Interfaces.PlaybackTimeline;
using Lantedor.Synergis.Common.Interfaces.Tiles;

namespace Lantedor.Platform.Windows.Controls.Timeline.Query
{
    /// <summary>
    /// Represents a query to retrieve tiles events.
    /// </summary>
    public class TimelineEventsQuery : ITimelineEventsQuery
    {
        /// <summary>
        /// Gets the content of the tile.
        /// </summary>
        public ITileContentGroup Content { get; private set; }

        /// <summary>
        /// Gets the end time.
        /// </summary>
        public DateTime End { get; private set; }

        /// <summary>
        /// Gets the start time.
        /// </summary>
        public DateTime Start { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="TimelineEventsQuery"/> class.
        /// </summary>
        /// <param name="content">The content.</param>
        /// <param name="start">The start.</param>
        /// <param name="end">The end.</param>
        public TimelineEventsQuery(ITileContentGroup content, DateTime start, DateTime end)
        {
            // Values are stored as given; no check is made that start is before end or that
            // content is not null.
            Content = content;
            Start = start;
            End = end;
        }
    }
}
