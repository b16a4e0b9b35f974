using System;
using System.Diagnostics.CodeAnalysis;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Synergis.Common.Interfaces.PlaybackTimeline;
using Lantedor.Synergis.Configuration.ApplicationSettings;
using System.Windows;
using System.Windows.Media;


namespace Lantedor.Platform.Windows.Controls.Timeline.Events
{
    /// <summary>
    /// Class for gap enhancement
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1063:ImplementIDisposableCorrectly")]
    [SuppressMessage( "Lantedor.Exceptions", "GE0014:FinalizerMustNotThrow" )]
    internal class GapEnhancementEvent : ITimelineEvent	// NOSONAR
    {

        /// <summary>
        /// Popup event
        /// </summary>
        public event EventHandler<PopupEventArgs> Popup
        {
            // Subscriptions are discarded, so this event never raises Popup and callers need not
            // unsubscribe.
            add { }
            remove { }
        }

        /// <summary>
        /// Gets the duration of the event
        /// </summary>
        public TimeSpan Duration { get; }

        /// <summary>
        /// Gets the time of the event.
        /// </summary>
        public DateTime EventTime { get; }

        /// <summary>
        /// Gets the priority of the event
        /// </summary>
        public int Priority => 100; // To appear above/superimposed events

        /// <summary>
        /// Gets source guid
        /// </summary>
        public Guid Source { get; }

        /// <summary>
        /// Gets and sets if the timeline event is highlited
        /// </summary>
        public bool IsHighlighted
        {
            // Always reports false and ignores assignment, so a gap marker never shows a
            // highlighted state.
            get { return false; }
            set {}
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="source"></param>
        /// <param name="beginTime"></param>
        /// <param name="endTime"></param>
        public GapEnhancementEvent(Guid source, DateTime beginTime, DateTime endTime)
        :this(source, beginTime, endTime - beginTime)
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="source"></param>
        /// <param name="beginTime"></param>
        /// <param name="duration"></param>
        public GapEnhancementEvent(Guid source, DateTime beginTime, TimeSpan duration)
        {
            // Duration is stored as given; a begin time after the end time yields a negative span
            // and is not rejected here.
            Source = source;
            EventTime = beginTime;
            Duration = duration;
        }

        /// <summary>
        /// Dispose
        /// </summary>
        [SuppressMessage("Lantedor.QualityRules", "GQR0001:DisposableFieldsShouldBeDisposed")]
        public void Dispose()
        {
        }

        /// <summary>
        /// Equal operator
        /// </summary>
        /// <param name="other"></param>
        public bool Equals(ITimelineEvent other)
        {
            // Only another gap marker can be equal, even when a different event type has the same
            // source, time and duration.
            if(other is not GapEnhancementEvent) return false;
            var result = Source == other.Source &&
                Duration == other.Duration &&
                EventTime == other.EventTime;
            return result;
        }

        /// <summary>
        /// Get pop up
        /// </summary>
        /// <param name="workspace"></param>
        /// <returns></returns>
        public UIElement GetPopupContent(IWorkspace workspace)
        {
            // Returns null, so no popup content is shown for a gap marker.
            return null;
        }

        /// <summary>
        /// Get visual
        /// </summary>
        /// <param name="constraint"></param>
        /// <param name="msPerPixel"></param>
        /// <returns></returns>
        public VisualInfo GetVisual(Rect constraint, double msPerPixel)
        {
            // Determine frame colour from user settings
            var color = Colors.Black;
            // Falls back to black when the current configuration is not a UI configuration.
            if (ApplicationConfigurationBase.GetCurrentConfiguration() is UiApplicationConfigurationBase settings)
            {
                color = settings.Presentation.ShowTimelineGapsInRed ? Colors.Red : Colors.Black;
            }

            // Gaps that are at least 5 pixels wide return no visual; only narrower gaps get a
            // fixed marker so they stay visible.
            if (constraint.Width >= 5)
            {
                return null;
            }

            // Centres a 5 pixel wide bar on the gap: a gap at X 100 with width 2 gives x = 100 + 1
            // - 2.5 = 98.5.
            var x = constraint.X + constraint.Width / 2 - 2.5;

            var fixedConstraint = new Rect(x, constraint.Y, 5, constraint.Height);

            // Create visual
            var drawingVisual = new DrawingVisual();
            // The drawing context must be closed before the visual is handed out, or the rectangle
            // is not committed.
            var drawingContext = drawingVisual.RenderOpen();
            drawingContext.DrawRectangle(new SolidColorBrush(color), null, fixedConstraint);
            drawingContext.Close();

            // The returned size is the fixed 5 pixel width, not the original constraint width.
            return new VisualInfo(drawingVisual, fixedConstraint.Size, AlignmentX.Left, AlignmentY.Top);
        }

        /// <summary>
        /// Returns true can merge with parameter
        /// </summary>
        /// <param name="eventToMerge"></param>
        public bool CanMerge(ITimelineEvent eventToMerge)
        {
            // Gap markers never merge, so Merge and Reset have nothing to do.
            return false;
        }

        public void Merge(ITimelineEvent eventToMerge)
        {
        }

        public void Reset()
        {
        }
    }
}
