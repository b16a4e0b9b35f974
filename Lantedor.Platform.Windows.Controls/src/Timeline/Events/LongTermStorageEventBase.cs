using System;
using System.Collections.Generic;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Synergis.Common.Interfaces.PlaybackTimeline;
using System.Windows;

namespace Lantedor.Platform.Windows.Controls.Timeline.Events
{
    /// <summary>
    ///     Defines the base class for all long term storage events
    /// </summary>
    public abstract class LongTermStorageEventBase : ITimelineEventPopup, ITimelineEventExceptable
    {
        #region Fields

        /// <summary>
        /// Kept apart from Duration so Reset can undo growth from Merge and shrinking from Except.
        /// </summary>
        private readonly TimeSpan m_originalDuration;
        /// <summary>
        /// Created once on first request and reused for every later popup, so the message is read
        /// only once per instance.
        /// </summary>
        private LongTermStoragePopupCtl m_popup;

        #endregion Fields
        

        #region Properties

        /// <summary>
        ///     Gets the source of this event
        /// </summary>
        public Guid Source { get; }

        /// <summary>
        /// Occurs when the popup visibility changes
        /// </summary>
        public event EventHandler<PopupEventArgs> Popup;

        /// <summary>
        /// Gets the camera of this event
        /// </summary>
        public Guid Camera { get; private set;  }

        public abstract int Priority { get; }

        /// <summary>
        ///     Gets the message of the popup
        /// </summary>
        public abstract string PopupMessage { get; }

        /// <summary>
        /// Gets the duration of this event
        /// </summary>
        public TimeSpan Duration { get; private set; }

        /// <summary>
        /// Gets the time of this event
        /// </summary>
        public DateTime EventTime { get; private set; }

        /// <summary>
        /// Gets or sets whether the event is highlighted
        /// </summary>
        public bool IsHighlighted { get { return false;} set { } }

        #endregion Properties

        #region Constructors

        /// <summary>
        /// Creates a new instance of <see cref="LongTermStorageEventBase"/>
        /// </summary>
        /// <param name="source">The source</param>
        /// <param name="camera">The associated camera</param>
        /// <param name="beginTime">The begin time</param>
        /// <param name="endTime">The end time</param>
        public LongTermStorageEventBase(Guid source, Guid camera, DateTime beginTime, DateTime endTime)
            :this(source, camera, beginTime, endTime - beginTime)
        {
        }

        /// <summary>
        /// Creates a new instance of <see cref="LongTermStorageEventBase"/>
        /// </summary>
        /// <param name="source">The source</param>
        /// <param name="camera">The associated camera</param>
        /// <param name="beginTime">The begin time</param>
        /// <param name="duration">The duration</param>
        public LongTermStorageEventBase(Guid source, Guid camera, DateTime beginTime, TimeSpan duration)
        {
            // Source and Camera are kept apart; Equals compares Camera only when the other event
            // is a RequestedFromLongTermStorageEvent.
            Source = source;
            Camera = camera;
            EventTime = beginTime;
            m_originalDuration = duration;
            Duration = duration;
        }

        #endregion Constructors

        #region Event handlers

        /// <summary>
        /// Gets the popup content
        /// </summary>
        /// <param name="workspace">The workspace</param>
        /// <returns>The popup content</returns>
        public virtual UIElement GetPopupContent(IWorkspace workspace)
        {
            // The popup control is built lazily and reused, so the same UI element is returned on
            // every call.
            if (m_popup == null)
            {
                m_popup = new LongTermStoragePopupCtl();
                m_popup.Initialize(PopupMessage);
            }

            return m_popup;
        }

        /// <summary>
        ///     Gets the visual for this event
        /// </summary>
        /// <param name="constraint">Constraints on the visual</param>
        /// <param name="msPerPixel">Number of milliseconds per pixels</param>
        /// <returns>The visual</returns>
        public abstract VisualInfo GetVisual(Rect constraint, double msPerPixel);

        /// <summary>
        ///     Returns instance of the event
        /// </summary>
        /// <param name="source">Source GUID</param>
        /// <param name="camera">Camera GUID</param>
        /// <param name="beginTime">Begin time of the instance</param>
        /// <param name="duration">End time of the instance</param>
        /// <returns></returns>
        protected abstract ITimelineEvent GetInstance(Guid source, Guid camera, DateTime beginTime, DateTime duration);

        /// <summary>
        /// Determines whether the current timeline event can merge with the timeline event passed to the method
        /// </summary>
        /// <param name="eventToMerge">The timeline event that we want to determine if we can merge into the current one</param>
        /// <returns><c>True</c> if the events can merge</returns>
        public bool CanMerge(ITimelineEvent eventToMerge)
        {
            // Always true, regardless of the other event's type or position; the caller decides
            // which events are offered for merging.
            return true;
        }

        /// <summary>
        /// Merges the timeline event into the current one
        /// </summary>
        /// <param name="eventToMerge">The merged timeline event</param>
        public void Merge(ITimelineEvent eventToMerge)
        {
            // Stretches this event to the later of the two ends while keeping its own start.
            // Begin 10:00 and a merged event 10:05 to 10:20 give 20 minutes; a merged event that
            // ends before this one's end leaves the duration as it was.
            Duration = TimeSpan.FromTicks(Math.Max(Duration.Ticks, (eventToMerge.EventTime + eventToMerge.Duration - EventTime).Ticks));
        }

        /// <summary>
        /// Brings the timeline event back to its original length
        /// </summary>
        public void Reset()
        {
            // Restores the duration given to the constructor, undoing any Merge or Except.
            Duration = m_originalDuration;
        }

        private void OnPopup(bool isVisible)
        {
            // The second PopupEventArgs argument is always false for these events.
            Popup?.Invoke(this, new PopupEventArgs(isVisible, false));
        }

        public void Dispose()
        {
        }

        public bool Equals(ITimelineEvent other)
        {
            // Null returns false; any other type with equal source, duration and time is treated
            // as equal.
            if (other == null)
            {
                return false;
            }

            var result = Source == other.Source &&
                         Duration == other.Duration &&
                         EventTime == other.EventTime;

            // Camera is compared only for this one subtype, so two SequenceInLongTermStorageEvent
            // objects with different cameras can be equal.
            if (other is RequestedFromLongTermStorageEvent)
            {
                result &= Camera == (other as RequestedFromLongTermStorageEvent).Camera;
            }

            return result;
        }

        #endregion Event handlers

        #region Methods

        /// <summary>
        /// Converts a list of tuple containing begin time and end time 
        /// of long term storage to a list of retrieved from long term storage event
        /// </summary>
        /// <param name="kvpLongTermStorage">List of long term storage properties of the camera</param>
        /// <param name="isRequested">True for all timeline events that are retrieved from.</param>
        /// <returns>The list of timeline event associated with long term storage</returns>
        public static List<ITimelineEvent> RetrieveBlockingEvents(List<ValueTuple<DateTime, DateTime>> kvpLongTermStorage, bool isRequested)
        {
            // An empty input list returns an empty list; isRequested does not change the result,
            // which always holds RequestedFromLongTermStorageEvent items with empty source and
            // camera.
            var retrievedFromLongTermStorage = new List<ITimelineEvent>();

            foreach (var kvp in kvpLongTermStorage)
            {
                // Item1 is taken as the begin time and Item2 as the end time.
                retrievedFromLongTermStorage.Add(new RequestedFromLongTermStorageEvent(Guid.Empty, Guid.Empty, kvp.Item1, kvp.Item2));
            }

            return retrievedFromLongTermStorage;
        }


        #region ITimelineEventExceptable

        /// <summary>
        /// Specifies whether the visual should be close asynchronously.
        /// </summary>
        public bool AsyncClose => false;

        /// <summary>
        /// Hides the popup.
        /// </summary>
        public void HidePopup()
        {
            OnPopup(false);
        }

        /// <summary>
        /// Shows the popup.
        /// </summary>
        public void ShowPopup()
        {
            OnPopup(true);
        }
        /// <summary>
        /// Cuts the excepted range out of this event. This event keeps the part before it and any
        /// part after it becomes generatedEvent. Returns false and leaves this event unchanged when
        /// the ranges do not overlap.
        /// </summary>
        bool ITimelineEventExceptable.Except(ITimelineEvent eventToExcept, out ITimelineEvent generatedEvent)
        {
            generatedEvent = null;

            // No intersection
            if (eventToExcept.EventTime + eventToExcept.Duration <= EventTime || EventTime + Duration <= eventToExcept.EventTime)
            {
                // Ranges that only touch at an end point count as not overlapping.
                return false;
            }

            // Only when the excepted range ends before this one does a tail remain. Event 10:00 to
            // 11:00 minus 10:20 to 10:40 leaves 10:00 to 10:20 here and a new event from 10:40 to
            // 11:00.
            if (eventToExcept.EventTime + eventToExcept.Duration < EventTime + Duration)
            {
                // The tail is built through GetInstance so it has the same concrete type, source
                // and camera as this event.
                generatedEvent = GetInstance(Source, Camera, eventToExcept.EventTime + eventToExcept.Duration, EventTime + Duration);
            }

            // When the excepted range starts at or before this event, nothing remains in front of
            // it and the duration drops to zero.
            Duration = eventToExcept.EventTime > EventTime ? eventToExcept.EventTime - EventTime : TimeSpan.Zero;
            return true;
        }

        #endregion ITimelineEventExceptable

        #endregion Methods
    }
}
