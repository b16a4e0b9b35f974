using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Platform.Windows.Data;
using Lantedor.Synergis.Common.Interfaces.PlaybackTimeline;
using System;
using System.Windows;
using System.Windows.Media;

namespace Lantedor.Platform.Windows.Controls.Timeline.Events
{
    /// <summary>
    ///     Represents a sequence event.
    /// </summary>
    public sealed class SequenceEvent : ITimelineEvent, IDisposable, IEquatable<ITimelineEvent>, ITimelineEventExceptable
    {
        /// <summary>
        /// Kept apart from Duration so that Reset can undo the growth from Merge and the trimming
        /// from Except.
        /// </summary>
        private readonly TimeSpan m_originalDuration;

        #region Public methods

        /// <summary>
        /// Gets the source of the sequence
        /// </summary>
        public Guid Source { get; private set; }

        /// <summary>
        /// Gets the camera of the sequence
        /// </summary>
        public Guid Camera { get; private set; }

        /// <summary>
        ///     Gets the duration of the event.
        /// </summary>
        public TimeSpan Duration { get; private set; }

        /// <summary>
        ///     Gets the timestamp of the event.
        /// </summary>
        public DateTime EventTime { get; private set; }

        /// <summary>
        ///     Gets or sets a value indicating if the event is highlighted.
        /// </summary>
        public bool IsHighlighted
        {
            // Highlighting is not supported for sequences: the setter discards the value and the
            // getter always reports false.
            get => false;
            set => _ = value;
        }

        /// <summary>
        /// Gets the priority of the current event.
        /// </summary>
        public int Priority => 0;

        /// <summary>
        /// Raised when the popup visibility should be modified.
        /// </summary>
        public event EventHandler<PopupEventArgs> Popup;

        private void OnPopup(bool isVisible)
        {
            Popup?.Invoke(this, new PopupEventArgs(isVisible,false));
        }
        #endregion

        #region Constructor

        /// <summary>
        ///     Initializes a new instance of the <see cref="SequenceEvent"/> class.
        /// </summary>
        /// <param name="source">The source of the event</param>
        /// <param name="camera">Camera associated with the sequence</param>
        /// <param name="beginTime">Starting time of the event</param>
        /// <param name="endTime">Ending time of the event</param>
        public SequenceEvent(Guid source, Guid camera, DateTime beginTime, DateTime endTime) : this(source, camera, beginTime, endTime - beginTime)
        {
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="SequenceEvent"/> class.
        /// </summary>
        /// <param name="source">The source of the event</param>
        /// <param name="camera">Camera associated with the sequence</param>
        public SequenceEvent(Guid source, Guid camera, DateTime beginTime, TimeSpan duration)
        {
            Source = source;
            Camera = camera;
            EventTime = beginTime;
            m_originalDuration = duration;
            Duration = duration;
        }

        /// <summary>
        /// Dispose the resources.
        /// </summary>
        public void Dispose()
        {
        }

        #endregion

        /// <inheritdoc/>
        public UIElement GetPopupContent(IWorkspace workspace)
        {
            return null;
        }

        /// <inheritdoc/>
        public VisualInfo GetVisual(Rect constraint, double msPerPixel)
        {
            var context = new DrawingVisual();
            var dc = context.RenderOpen();
            dc.DrawRectangle(Brushes.White, null, constraint);
            dc.Close();
            return new VisualInfo(context, constraint.Size, AlignmentX.Left, AlignmentY.Top);
        }

        /// <inheritdoc/>
        public bool CanMerge(ITimelineEvent eventToMerge)
        {
            return true;
        }

        /// <inheritdoc/>
        public void Merge(ITimelineEvent eventToMerge)
        {
            // Extends this event to the later of the two ends. Example: this starts at 10:00 and
            // the other runs 10:05 to 10:20, so Duration becomes 20 minutes. If the other ends
            // earlier, Duration stays as it was.
            Duration = TimeSpan.FromTicks(Math.Max(Duration.Ticks, ((eventToMerge.EventTime + eventToMerge.Duration) - EventTime).Ticks));
        }

        /// <inheritdoc/>
        public void Reset()
        {
            Duration = m_originalDuration;
        }

        /// <inheritdoc/>
        bool ITimelineEventExceptable.Except(ITimelineEvent eventToExcept, out ITimelineEvent tailEvent)
        {
            tailEvent = null;

            // If the event to exclude is before or after this event
            if ((eventToExcept.EventTime + eventToExcept.Duration <= EventTime) || 
                (EventTime + Duration <= eventToExcept.EventTime))
            {
                return false;
            }

            // Event to exclude is totaly inside this event
            if ((eventToExcept.EventTime + eventToExcept.Duration) < (EventTime + Duration))
            {
                // The part after the excluded range becomes a new event that ends at this event's
                // original end. Example: this runs 10:00 to 10:30 and the exclusion runs 10:10 to
                // 10:15, so the tail runs 10:15 to 10:30.
                tailEvent = new SequenceEvent(Source, Camera, (eventToExcept.EventTime + eventToExcept.Duration), (EventTime + Duration));
            }

            // Keeps only the head before the excluded range. If the exclusion starts at or before
            // EventTime, this event is left with zero length rather than a negative one. In the
            // example above, Duration becomes 10 minutes.
            Duration = (eventToExcept.EventTime > EventTime) ? (eventToExcept.EventTime - EventTime) : TimeSpan.Zero;
            return true;
        }

        public bool Equals(ITimelineEvent other)
        {
            if (other == null)
            {
                return false;
            }

            // Source, start and duration must all match. Because Duration changes with Merge,
            // Except and Reset, equality between two events can change over time.
            bool isEqual = Source == other.Source &&
                           Duration == other.Duration &&
                           EventTime == other.EventTime;

            // Camera is compared only when both events are sequences, so a different event type
            // with the same Source and times can still be equal.
            if (other is SequenceEvent)
            {
                // We do not need to compare the Sink times. If there is two sequence events that have the same begin and end, they are the same regardless of the number of frames.
                isEqual &= Camera == (other as SequenceEvent).Camera;
            }

            return isEqual;
        }

    }
}
