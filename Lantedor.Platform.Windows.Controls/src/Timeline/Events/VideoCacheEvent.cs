using System;
using System.Windows;
using System.Windows.Media;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Synergis.Common.Interfaces.PlaybackTimeline;

namespace Lantedor.Platform.Windows.Controls.Timeline.Events
{
    /// <summary>
    ///     Video cache event on the timeline.
    /// </summary>
    public sealed class VideoCacheEvent : ITimelineEvent
    {
        #region Properties

        /// <summary>
        ///     Gets the unique identifier of the source.
        /// </summary>
        public Guid Source { get; }

        /// <summary>
        ///     Gets the unique identifier of the camera.
        /// </summary>
        public Guid Camera { get; }

        /// <summary>
        ///     Gets the duration.
        /// </summary>
        /// <value>The duration.</value>
        public TimeSpan Duration { get; private set; }

        /// <summary>
        ///     Gets the press time.
        /// </summary>
        /// <value>The press time.</value>
        public DateTime EventTime { get; }

        /// <summary>
        ///     Gets or sets a value indicating whether this instance is highlighted.
        /// </summary>
        /// <value><c>true</c> if this instance is highlighted; otherwise, <c>false</c>.</value>
        public bool IsHighlighted
        {
            // Cache ranges are never highlighted, and any value assigned here is discarded.
            get => false;
            set
            {
                //no supports
            }
        }

        /// <summary>
        /// Gets the priority of this event.
        /// </summary>
        /// <value>The priority of this event.</value>
        public int Priority => 10;
        #endregion

        #region Public Events

        /// <summary>Occurs when a timeline event is being hovered over.</summary>
        public event EventHandler<PopupEventArgs> Popup;

        #endregion
        
        #region Constructors And Destructors

        /// <summary>Initializes a new instance of VideoCacheEvent class.</summary>
        /// <param name="source"> The source.</param>
        /// <param name="camera"> The camera id.</param>
        /// <param name="beginTime"> The begin time.</param>
        /// <param name="endTime"> The end time.</param>
        public VideoCacheEvent(Guid source, Guid camera, DateTime beginTime, DateTime endTime): this(source, camera, beginTime, endTime - beginTime)
        {
        }

        /// <summary>
        /// Holds the duration from before the first merge. TimeSpan.Zero means no merge has
        /// happened since the last Reset.
        /// </summary>
        private TimeSpan m_originalDuration = TimeSpan.Zero;

        /// <summary>
        /// The begin/end overload passes endTime - beginTime, for example 10:00 to 10:30 gives 30
        /// minutes.
        /// </summary>
        public VideoCacheEvent(Guid source, Guid camera, DateTime beginTime, TimeSpan duration)
        {
            Source = source;
            Camera = camera;
            EventTime = beginTime;
            Duration = duration;
        }

        #endregion

        #region Public Methods

        /// <summary>Gets the popup content.</summary>
        /// <param name="workspace">The workspace.</param>
        public UIElement GetPopupContent(IWorkspace workspace)
        {
            // Cache ranges show no popup.
            return null;
        }

        /// <summary>Gets the visual representation of this timeline event.</summary>
        /// <param name="constraint">      Constraint. This is the preferred rectangle that this visual is recommended to fit into.</param>
        /// <param name="msPerPixel"> The milliseconds per pixel. Used to draw the event in relation to video.</param>
        public VisualInfo GetVisual(Rect constraint, double msPerPixel)
        {
            // A new visual is drawn on every call and fills the whole constraint rectangle.
            // msPerPixel has no effect on it.
            var visual = new DrawingVisual();
            var dc = visual.RenderOpen();
            Color color = Colors.Orange;

            dc.DrawRectangle(new SolidColorBrush(color), null, constraint);
            dc.Close();

            return new VisualInfo(visual, constraint.Size, AlignmentX.Left, AlignmentY.Top);
        }

        #endregion

        #region ITimelineEvent implementation

        public bool CanMerge(ITimelineEvent eventToMerge)
        {
            // Only cache ranges of the same camera can be merged.
            return eventToMerge is VideoCacheEvent other && other.Camera == Camera;
        }

        public void Merge(ITimelineEvent eventToMerge)
        {
            // The pre-merge duration is saved only on the first merge, so Reset restores it even
            // after several merges.
            if (m_originalDuration == TimeSpan.Zero)
            {
                m_originalDuration = Duration;
            }

            // Duration becomes the span from this event's start to the later of the two ends. For
            // example, a start of 10:00 and a merged range from 10:03 lasting 10 minutes gives 13
            // minutes.
            Duration = TimeSpan.FromTicks(Math.Max(Duration.Ticks, (eventToMerge.EventTime + eventToMerge.Duration - EventTime).Ticks));
        }

        public void Reset()
        {
            // There is nothing to restore when no merge has happened since the last Reset.
            if (m_originalDuration != TimeSpan.Zero)
            {
                Duration = m_originalDuration;
                m_originalDuration = TimeSpan.Zero;
            }
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Called when the popup must be (hidden/appears).
        /// </summary>
        private void OnPopup(bool isVisible)
        {
            Popup?.Invoke(this, new PopupEventArgs(isVisible, false));
        }

        #endregion

        #region Disposable

        private void Dispose(bool disposing)
        {
            if (!disposing)
                return;
        }

        /// <summary>Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.</summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>Finalizes an instance of the <see cref="VideoCacheEvent" /> class.</summary>
        ~VideoCacheEvent()
        {
            Dispose(false);
        }

        #endregion

        #region IEquatable

        /// <summary>
        /// Evaluates whether the specified object is equal to the current object
        /// </summary>
        /// <param name="other">The other object</param>
        /// <returns>True if the specified object is equal to the current object, false if not</returns>
        public bool Equals(ITimelineEvent other)
        {
            if (other == null)
                return false;

            var equal = Source == other.Source &&
                Duration == other.Duration && EventTime == other.EventTime;

            // Camera is compared only when the other event is also a cache range.
            if (other is VideoCacheEvent)
            {
                equal = equal && Camera == (other as VideoCacheEvent).Camera;
            }

            return equal;
        }

        #endregion
    }
}
