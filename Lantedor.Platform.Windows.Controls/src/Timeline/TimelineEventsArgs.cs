using Lantedor.Synergis.Common.Interfaces.PlaybackTimeline;
using System;
using System.Collections.Generic;

namespace Lantedor.Platform.Windows.Controls.Timeline
{
    /// <summary>
    /// Represents the event arguments used when approaching events.
    /// </summary>
    public sealed class EventApproachingEventArgs : EventArgs
    {
        /// <summary>
        /// Gets the events approached.
        /// </summary>
        public List<ITimelineEvent> Events { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="EventApproachingEventArgs"/> class.
        /// </summary>
        /// <param name="events">The events that were approached.</param>
        public EventApproachingEventArgs(List<ITimelineEvent> events)
        {
            // The list is stored as given; later changes by the caller show through.
            Events = events;
        }
    }

    /// <summary>
    /// Represents the event arguments used when received new data.
    /// </summary>
    public sealed class PlaybackEventReceivedEventArgs : EventArgs
    {
        /// <summary>
        /// Gets the data.
        /// </summary>
        public List<ITimelineEvent> Events { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="PlaybackEventReceivedEventArgs"/> class.
        /// </summary>
        /// <param name="events">The events.</param>
        public PlaybackEventReceivedEventArgs(List<ITimelineEvent> events)
        {
            // The list is kept by reference; the preview subscribes to each entry and takes
            // ownership of it.
            Events = events;
        }
    }

    /// <summary>
    /// Represents the event arguments used when clearing data.
    /// </summary>
    public sealed class PlaybackEventsClearedEventArgs : EventArgs
    {
        /// <summary>
        /// Gets the source.
        /// </summary>
        public Guid Source { get; private set; }

        /// <summary>
        /// Gets the events.
        /// </summary>
        public IList<ITimelineEvent> Events { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="PlaybackEventsClearedEventArgs"/> class.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <param name="events">The events.</param>
        public PlaybackEventsClearedEventArgs(Guid source, IList<ITimelineEvent> events)
        {
            // Source identifies the origin of the clear; the preview acts only on Events.
            Source = source;
            // The preview disposes every listed event, so callers must not use them after raising
            // the clear.
            Events = events;
        }
    }

    #region EventsSeekedEventArgs

    /// <summary>
    /// Represents the event arguments used when seeking time
    /// </summary>
    public sealed class PlaybackEventsSeekedEventArgs : EventArgs
    {
        #region Properties

        /// <summary>
        /// Gets the start.
        /// </summary>
        public DateTime StartTime { get; private set; }

        /// <summary>
        /// Gets the end.
        /// </summary>
        public DateTime EndTime { get; private set; }

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="PlaybackEventsSeekedEventArgs"/> class.
        /// </summary>
        /// <param name="start">The start.</param>
        /// <param name="end">The end.</param>
        public PlaybackEventsSeekedEventArgs(DateTime start, DateTime end)
        {
            // No ordering between start and end is enforced here.
            StartTime = start;
            EndTime = end;
        }
    }

    #endregion EventsSeekedEventArgs
}
