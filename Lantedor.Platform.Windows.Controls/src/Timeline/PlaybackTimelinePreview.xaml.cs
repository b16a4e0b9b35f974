using Lantedor.Diagnostics;
using Lantedor.Platform.Windows.Controls.Timeline.Events;
using Lantedor.Synergis.Common.Interfaces.PlaybackTimeline;
using Lantedor.Synergis.Common.Interfaces.Services;
using Lantedor.Workspace;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;

namespace Lantedor.Platform.Windows.Controls.Timeline
{
    /// <summary>
    /// Interaction logic for PlaybackTimelinePreview.xaml
    /// </summary>
    public partial class PlaybackTimelinePreview : PlaybackTimelineBase, IDisposable
    {
        #region Constants

        /// <summary>
        /// Shortest visible range in seconds. Zooming in stops once the range is at or below this
        /// length.
        /// </summary>
        private const int TimelineMinSequenceLength = 5;

        /// <summary>
        /// Each zoom step halves (in) or doubles (out) the visible range.
        /// </summary>
        private const int TimelineZoomFactor = 2;

        /// <summary>
        /// Target pixel spacing between ticks, used to pick a tick interval in UpdateTickSpacing.
        /// </summary>
        private const int TICK_SPACING = 10;

        #endregion Constants

        #region Public Events

        /// <summary>
        /// Occurs when when the timeline zoomed.
        /// </summary>
        public event EventHandler<DateTimeRange> Zoomed;

        #endregion Public Events

        #region Public Properties

        /// <summary>Service for time zone.</summary>
        public ITimeZoneService TimeZoneService { get; set; }

        /// <summary>
        /// Gets the Workspace.
        /// </summary>
        private Epsilon.Common.Interfaces.Workspace.IWorkspace Workspace { get; set; }

        /// <summary>
        /// Gets the data provider.
        /// </summary>
        public PlaybackTimelinePresenter DataProvider
        {
            get
            {
                return m_presenter;
            }
        }

        /// <summary>
        /// Gets the begin time.
        /// </summary>
        public DateTime BeginTime { get; set; }

        /// <summary>Gets the end time.</summary>
        public DateTime EndTime { get; set; }
        /// <summary>
        /// Outer limits for zooming out; ZoomOut clamps to these and stops once the view equals
        /// them exactly.
        /// </summary>
        public DateTimeRange TimeBoundaries { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance allows zoom in and zoom out.
        /// </summary>
        public bool IsZoomEnabled
        {
            get { return (bool)GetValue(IsZoomEnabledProperty); }
            set { SetValue(IsZoomEnabledProperty, value); }
        }

        #endregion Public Properties

        #region Private Properties

        /// <summary>
        /// Gets the visual layers.
        /// </summary>
        private IEnumerable<VisualsLayer> Layers
        {
            get
            {
                // A new list is built on every read, so enumerating it never touches a shared
                // collection.
                return new List<VisualsLayer>
                {
                    m_layerEvents,
                    m_layerSequences,
                    m_layerTicks,
                    m_layerBlocking
                };
            }
        }

        internal double ConversionFactor
        {
            get
            {
                // Milliseconds per pixel, e.g. a 60000 ms range across 600 px gives 100. Before
                // layout, when ActualWidth is 0, it falls back to 1 to avoid dividing by zero.
                return (ActualWidth == 0) ? 1 : ((EndTime - BeginTime).TotalMilliseconds / ActualWidth);
            }
        }

        double InternalHeight
        {
            get
            {
                return m_canvas.ActualHeight;
            }
        }

        /// <summary>
        /// Canvas width, not control width, is the base for time-to-pixel mapping, so border
        /// padding does not skew positions.
        /// </summary>
        protected override double InternalWidth
        {
            get
            {
                return m_canvas.ActualWidth;
            }
        }

        #endregion Private Properties

        #region Dependency Properties

        /// <summary>DependencyProperty for PointedCenterOffset property.</summary>
        public static readonly DependencyProperty PointedCenterOffsetProperty = DependencyProperty.Register(
            "PointedCenterOffset", typeof(double), typeof(PlaybackTimelinePreview), new PropertyMetadata(default(double)));

        /// <summary>DependencyProperty for PointedTime property.</summary>
        public static readonly DependencyProperty PointedTimeProperty = DependencyProperty.Register(
            nameof(PointedTime), typeof(DateTime), typeof(PlaybackTimelinePreview), new PropertyMetadata(DateTime.MinValue));

        /// <summary>
        /// DependencyProperty for TooltipPlacement property.
        /// It defines where the tooltip will be placed. Top or Bottom...
        /// </summary>
        public static readonly DependencyProperty TooltipPlacementProperty = DependencyProperty.Register(
            nameof(TooltipPlacement), typeof(PlacementMode), typeof(PlaybackTimelinePreview), new PropertyMetadata(PlacementMode.Top));

        /// <summary>DependencyProperty for GapEnhancementSize property.</summary>
        public static readonly DependencyProperty GapEnhancementSizeProperty = DependencyProperty.Register(
            nameof(GapEnhancementSize), typeof(TimeSpan), typeof(PlaybackTimelinePreview), new PropertyMetadata(default(TimeSpan)));

        /// <summary>DependencyProperty for IsZoomEnabled property.</summary>
        public static readonly DependencyProperty IsZoomEnabledProperty = DependencyProperty.Register(
            "IsZoomEnabled", typeof(bool), typeof(PlaybackTimelinePreview), new PropertyMetadata((bool)false));

        /// <summary>
        /// Gets or sets the PointedCenterOffset.
        /// This property holds the distance between the center of the timeline and the pointed time.
        /// </summary>
        public double PointedCenterOffset
        {
            get { return (double)GetValue(PointedCenterOffsetProperty); }
            set { SetValue(PointedCenterOffsetProperty, value); }
        }

        /// <summary>
        /// Gets or sets the time pointed in the timeline.
        /// </summary>
        public DateTime PointedTime
        {
            get { return (DateTime)GetValue(PointedTimeProperty); }
            set { SetValue(PointedTimeProperty, value); }
        }

        /// <summary>
        /// Gets or sets the TooltipPlacement.
        /// This property define where the tooltip will be displayed. Bottom or Top only supported for now.
        /// </summary>
        public PlacementMode TooltipPlacement
        {
            get { return (PlacementMode)GetValue(TooltipPlacementProperty); }
            set { SetValue(TooltipPlacementProperty, value); }
        }

        /// <summary>Gets or sets the gap enhancement size.</summary>
        public TimeSpan GapEnhancementSize
        {
            get { return (TimeSpan)GetValue(GapEnhancementSizeProperty); }
            set { SetValue(GapEnhancementSizeProperty, value); }
        }

        #endregion Dependency Properties

        #region Private Fields

        /// <summary>
        /// Playback Timeline Presenter
        /// </summary>
        private PlaybackTimelinePresenter m_presenter = new PlaybackTimelinePresenter();

        /// <summary>
        /// Interval between ticks in milliseconds
        /// </summary>
        private TickInterval m_tickInterval;

        /// <summary>
        /// The events that require cleanup.
        /// </summary>
        private readonly List<ITimelineEvent> m_lstCleanupEvents = new List<ITimelineEvent>();

        /// <summary>
        /// The events created only for drawing by the last sequence arrangement.
        /// </summary>
        private readonly List<ITimelineEvent> m_lstVisualEvents = new List<ITimelineEvent>();

        #endregion Private Fields

        #region Constructor

        public PlaybackTimelinePreview()
        {
            // Fixed name given before InitializeComponent so the XAML can refer to this control by
            // it.
            Name = "ctl";
            InitializeComponent();
            // The presenter is subscribed here, so received events get popup handlers before any
            // arrange runs.
            InitializeDataProvider();
            MemoryProfiler.AddInstance(this);
        }

        /// <summary>Initializes the specified workspace.</summary>
        /// <param name="workspace">The workspace.</param>
        public void Initialize(Epsilon.Common.Interfaces.Workspace.IWorkspace workspace)
        {
            Workspace = workspace;
            InitializeTimeZoneService();
        }

        #endregion Constructor

        #region Public Methods

        /// <summary>
        /// Rearrange every layers
        /// </summary>
        public void ArrangeLayers()
        {
            // Sequences are drawn first; ArrangeTicks chooses the tick interval that the later
            // layers reuse.
            ArrangeSequences();
            ArrangeTicks();
            ArrangeEvents();
            ArrangeBlocking();
        }

        /// <summary>
        /// Increase the visible time range
        /// </summary>
        /// <param name="zoomInfo">The zoom information</param>
        public override void ZoomIn(TimelineZoomInfo zoomInfo)
        {
            if (!IsZoomEnabled)
                return;

            TimeSpan range = EndTime - BeginTime;

            // At or below the minimum length there is nothing more to zoom, which also keeps
            // nSeconds above zero.
            if (range.TotalSeconds <= TimelineMinSequenceLength)
                return;

            //Calculate the new set of time
            int nSeconds = (int)(range.TotalSeconds / TimelineZoomFactor);
            if (nSeconds < TimelineMinSequenceLength)
                nSeconds = TimelineMinSequenceLength;

            TimeSpan newRange = new TimeSpan(0, 0, nSeconds);
            // The time under the pointer keeps the same relative position in the new range. With
            // RelativePosition 0.25 on a 40 s range, the point 10 s in stays at 25%, i.e. 5 s into
            // a 20 s range.
            DateTime clickedTime = BeginTime + TimeSpan.FromTicks((long)(range.Ticks * zoomInfo.RelativePosition));
            TimeSpan distanceClickedTime = TimeSpan.FromTicks((long)(newRange.Ticks * zoomInfo.RelativePosition));
            BeginTime = clickedTime - distanceClickedTime;
            EndTime = clickedTime + newRange - distanceClickedTime;

            if (zoomInfo.IsUserAction)
            {
                // Only user-initiated zooms are reported, so programmatic zooms do not echo back
                // to listeners.
                Zoomed?.Invoke(this, new DateTimeRange(BeginTime, EndTime));
            }

            ArrangeLayers();
        }

        /// <summary>
        /// Decrease the visible time range
        /// </summary>
        /// <param name="zoomInfo">The zoom information</param>
        public override void ZoomOut(TimelineZoomInfo zoomInfo)
        {
            if (!IsZoomEnabled)
                return;

            // Exact equality with the boundaries means the view is already fully zoomed out.
            if (TimeBoundaries.StartTime == BeginTime && TimeBoundaries.EndTime == EndTime)
                return;

            TimeSpan range = EndTime - BeginTime;
            // The cast applies before the multiplication, so fractional seconds are dropped first:
            // 7.9 s becomes 7 s, then 14 s.
            int nSeconds = (int)range.TotalSeconds * TimelineZoomFactor;

            TimeSpan newRange = new TimeSpan(0, 0, nSeconds);
            DateTime clickedTime = BeginTime + TimeSpan.FromTicks((long)(range.Ticks * zoomInfo.RelativePosition));
            TimeSpan distanceClickedTime = TimeSpan.FromTicks((long)(newRange.Ticks * zoomInfo.RelativePosition));

            var tentativeBeginTime = clickedTime - distanceClickedTime;
            var tentativeEndTime = clickedTime + newRange - distanceClickedTime;

            // Each edge is clamped on its own, so the result can be shorter than double when it
            // touches a boundary.
            if (TimeBoundaries.StartTime > tentativeBeginTime)
                tentativeBeginTime = TimeBoundaries.StartTime;

            if (TimeBoundaries.EndTime < tentativeEndTime)
                tentativeEndTime = TimeBoundaries.EndTime;

            if (zoomInfo.IsUserAction)
            {
                // Listeners get the clamped range before BeginTime and EndTime are updated.
                Zoomed?.Invoke(this, new DateTimeRange(tentativeBeginTime, tentativeEndTime));
            }

            BeginTime = tentativeBeginTime;
            EndTime = tentativeEndTime;

            ArrangeLayers();
        }

        /// <summary>
        /// Zooms to the specified range.
        /// </summary>
        /// <param name="zoomRange">The range to zoom to.</param>
        public void Zoom(DateTimeRange zoomRange)
        {
            if (!IsZoomEnabled)
                return;

            // The range is taken as given; it is not checked against TimeBoundaries or the minimum
            // length.
            BeginTime = zoomRange.StartTime;
            EndTime = zoomRange.EndTime;
            ArrangeLayers();
        }

        #endregion Public Methods

        #region Private Methods - Initialization

        /// <summary>Initializes the data.</summary>
        private void InitializeDataProvider()
        {
            SubscribeDataProvider();
        }

        /// <summary>Initializes the time zone service.</summary>
        private void InitializeTimeZoneService()
        {
            // A service set by the caller is kept and never subscribed here; only a service looked
            // up from the workspace gets the Modified handler.
            if (TimeZoneService == null && Workspace != null)
            {
                TimeZoneService = Workspace.Services.Get<ITimeZoneService>();
                SubscribeTimeZoneService();
            }
        }

        #endregion

        #region Private Methods - Subscription

        #region DataProvider

        /// <summary>Subscribes the data provider.</summary>
        private void SubscribeDataProvider()
        {
            m_presenter.EventsReceived += OnDataProvider_EventsReceived;
            m_presenter.EventsCleared += OnDataProvider_EventsCleared;
        }

        /// <summary>Unsubscribes the data provider.</summary>
        private void UnsubscribeDataProvider()
        {
            m_presenter.EventsReceived -= OnDataProvider_EventsReceived;
            m_presenter.EventsCleared -= OnDataProvider_EventsCleared;
        }

        #endregion DataProvider

        #region TimeZone

        /// <summary>
        /// Subscribes the time zone service.
        /// </summary>
        private void SubscribeTimeZoneService()
        {
            if (TimeZoneService != null)
                TimeZoneService.Modified += OnServiceTimeZone_Modified;
        }

        /// <summary>
        /// Unsubscribes the time zone service.
        /// </summary>
        private void UnsubscribeTimeZoneService()
        {
            if (TimeZoneService != null)
                TimeZoneService.Modified -= OnServiceTimeZone_Modified;
        }

        #endregion TimeZone
        #endregion

        #region Private Methods - Rendering

        /// <summary>Arranges the layer Sequences visuals.</summary>
        private void ArrangeSequences()
        {
            m_layerSequences.Clear();

            foreach (var visualEvent in m_lstVisualEvents)
            {
                UnsubscribeEvent(visualEvent);
                visualEvent.Dispose();
                m_lstCleanupEvents.Remove(visualEvent);
            }
            m_lstVisualEvents.Clear();

            var gapEnhancementSize = GapEnhancementSize;
            // Entries flagged createdForVisual were made for drawing only; this control owns them
            // and disposes them on the next arrange or in DisposeEvents.
            var sequencesArranged = TimelineEventsHelper.ArrangeSequences(m_presenter.SequencesNotSorted, gapEnhancementSize);

            foreach ((ITimelineEvent timelineEvent, bool createdForVisual) in sequencesArranged)
            {
                // Any existing popup handler is removed first, so a sequence arranged several
                // times stays subscribed once.
                UnsubscribeEvent(timelineEvent);
                SubscribeEvent(timelineEvent);

                if (createdForVisual)
                {
                    m_lstCleanupEvents.Add(timelineEvent);
                    m_lstVisualEvents.Add(timelineEvent);
                }

                InsertEvent(timelineEvent);
            }

            //We want the motionEvent to be added after all the events as events are expensive to render and they should not delay the visual creation of the motion events
            foreach (var motionEvent in m_presenter.Sequences.OfType<MotionEvent>().OrderBy(s => s.EventTime))
            {
                InsertEvent(motionEvent);
            }
        }

        /// <summary>Arranges the layer Event visuals.</summary>
        private void ArrangeEvents()
        {
            //This layer is always above the sequences.
            m_layerEvents.Clear();
            // Clearing first keeps repeated arranges from stacking duplicate visuals.
            foreach (ITimelineEvent timelineEvent in m_presenter.Events)
                InsertEvent(timelineEvent);
        }

        /// <summary>Arranges the layer Blocking visuals.</summary>
        private void ArrangeBlocking()
        {
            m_layerBlocking.Clear();
            foreach (var timelineEvent in m_presenter.Blocking)
                InsertEvent(timelineEvent);
        }

        /// <summary>Arranges the layer Ticks visuals.</summary>
        private void ArrangeTicks()
        {
            m_layerTicks.Clear();

            DrawingVisual visual = new DrawingVisual();
            DrawingContext drawingContext = visual.RenderOpen();

            var tickColor = Colors.DarkGray;
            // Alpha 102 of 255 gives about 40% opacity for the dotted border lines.
            tickColor.A = 102;
            Pen pen = new Pen(new SolidColorBrush(tickColor), ActualHeight * 0.045);
            DashStyle dashStyle = DashStyles.Dot;
            pen.DashStyle = dashStyle;
            drawingContext.DrawLine(pen, new Point(0, 0), new Point(ActualWidth, 0));
            drawingContext.DrawLine(pen, new Point(0, InternalHeight), new Point(ActualWidth, InternalHeight));

            //Create the virtual background
            var fromColor = Color.FromArgb(0, 255, 255, 255);
            var toColor = Color.FromArgb(92, 255, 255, 255);

            LinearGradientBrush backgroundBrush = new LinearGradientBrush(fromColor, toColor, new Point(0, 1), new Point(0, 0));
            drawingContext.DrawRectangle(backgroundBrush, null, new Rect(new Point(0, 0), new Point(ActualWidth, ActualHeight * 0.4)));

            // This must run before the tick loop, which reads m_tickInterval.
            UpdateTickSpacing();

            //Create the ticks in the Visual
            var isTickMilli = m_tickInterval.MilliSec < 200;
            // The tick interval decides which time components count towards the offset of the
            // first tick from a round boundary. For example, with 1 s ticks and a start of
            // 12:00:03.250, countFirstTick is 3250 ms, so ticks fall on whole seconds.
            var isTickSeconds = m_tickInterval.MilliSec < 10000;
            var isTickMinutes = m_tickInterval.MilliSec < 600000;
            var isTickHours = m_tickInterval.MilliSec < 14400000;

            // Ticks align to round values in the viewer's time zone, not in the raw BeginTime.
            var beginTime = ConvertToTimeZone(this.BeginTime);

            long countFirstTick = beginTime.Millisecond;
            if (!isTickMilli)
                countFirstTick += (long)((long)beginTime.Second * (long)1000);
            if (!isTickSeconds)
                countFirstTick += (long)((long)beginTime.Minute * (long)60000);
            if (!isTickMinutes)
                countFirstTick += (long)((long)beginTime.Hour * (long)3600000);
            if (!isTickHours)
                countFirstTick += (long)((long)(beginTime.Day - 1) * (long)86400000);

            TimeSpan interval = EndTime - BeginTime;

            // The extra countFirstTick widens the loop because the first tick is placed up to that
            // much before BeginTime.
            int nNbTicks = (int)((interval.TotalMilliseconds + countFirstTick) / m_tickInterval.MilliSec);
            for (int i = 0; i <= nNbTicks; i++)
            {
                double x;
                DateTime pos = BeginTime.AddMilliseconds((i * (long)m_tickInterval.MilliSec) - countFirstTick);
                x = GetXFromPos(pos);

                double tickHeight = ActualHeight * 0.11;

                // Every MajorTick-th tick is drawn twice as tall; a MajorTick of 0 means no major
                // ticks.
                if (m_tickInterval.MajorTick != 0 && i % m_tickInterval.MajorTick == 0)
                    tickHeight = ActualHeight * 0.22;

                // Tick 0 and ticks left of the canvas are skipped, since they fall at or before
                // the visible start.
                if (i > 0 && x >= 0)
                {
                    drawingContext.DrawLine(new Pen(new SolidColorBrush(Colors.Gray), 1), new Point(x, 0), new Point(x, 0 + tickHeight));
                    //Add Tick's bottom line
                    drawingContext.DrawLine(new Pen(new SolidColorBrush(Colors.Gray), 1),
                        new Point(x, InternalHeight - tickHeight), new Point(x, InternalHeight));
                }
            } // Ticks for loop

            //Close the visual creation context
            drawingContext.Close();

            //This section is to render the visual created in this method in the canvas
            m_layerTicks.AddChild(visual);
        }

        private DateTime ConvertToTimeZone(DateTime toConvert)
        {
            // Without a time zone service, the machine's local zone is used.
            return TimeZoneService?.ConvertTimeToLocal(toConvert, m_presenter.EntityGuid) ?? toConvert.ToLocalTime();
        }
        #endregion

        #region Private Methods - Events

        /// <summary>
        /// Disposes all timeline events owned by this instance.
        /// </summary>
        private void DisposeEvents()
        {
            DisposeEvents(null);
        }

        /// <summary>
        /// Disposes all timeline events of a type owned by this instance.
        /// </summary>
        /// <param name="type">Type of ITimelineEvent to dispose.</param>
        private void DisposeEvents(Type type)
        {
            // A snapshot is taken because entries are removed from the list while it is being
            // walked.
            var remove = m_lstCleanupEvents.ToArray();
            foreach (var timelineEvent in remove)
            {
                // A null type disposes every owned event; otherwise only exact type matches are
                // disposed, not subclasses.
                if (type != null && timelineEvent.GetType() != type)
                    continue;

                UnsubscribeEvent(timelineEvent);
                timelineEvent.Dispose();
                m_lstCleanupEvents.Remove(timelineEvent);
            }
        }

        /// <summary>
        /// Gets the position in the time line
        /// </summary>
        /// <param name="nX">The position of the cursor</param>
        /// <returns>The date and time at the specified position</returns>
        private DateTime GetPosFromX(double nX)
        {
            DateTime dt = BeginTime;
            TimeSpan delta = EndTime - dt;
            // Linear mapping from pixels to time; a zero canvas width gives an infinite or NaN
            // offset, and AddMilliseconds then throws.
            DateTime dtPos = dt.AddMilliseconds(nX * delta.TotalMilliseconds / InternalWidth);

            return dtPos;
        }

        /// <summary>
        /// Gets pixel position based on a given DateTime value
        /// </summary>
        /// <param name="dtPos">DateTime value</param>
        /// <returns>Pixel position</returns>
        private double GetXFromPos(DateTime dtPos)
        {
            // An empty range maps every time to x 0 instead of dividing by zero.
            if (EndTime == BeginTime)
                return 0;

            TimeSpan timeDelta = dtPos - BeginTime;
            TimeSpan timespanDelta = EndTime - BeginTime;

            return (timeDelta.TotalMilliseconds * InternalWidth) / timespanDelta.TotalMilliseconds;
        }

        /// <summary>
        /// Inserts a timeline event into the layer containing its type.
        /// </summary>
        /// <param name="timelineEvent">The timeline event to add.</param>
        private void InsertEvent(ITimelineEvent timelineEvent)
        {
            bool timelineEventIsSequence = PlaybackTimelinePresenter.IsSequence(timelineEvent);

            // Point events get a default width of 3 px; sequences are widened to their duration
            // below.
            Rect renderInfo = new Rect(0, 0, 3, InternalHeight);
            renderInfo.X = GetXFromPos(timelineEvent.EventTime);
            if (timelineEventIsSequence)
                renderInfo.Width = Math.Max(0, GetXFromPos(timelineEvent.EventTime + timelineEvent.Duration) - renderInfo.Left);

            // The event might not be in the rendered area, or visible
            double x = renderInfo.X;

            // Can appear if ticks has changed, as it influence the begin date
            if (x < 0 && renderInfo.Width + x >= 0)
            {
                renderInfo.Width += x;
                renderInfo.X = 0;
                x = 0;
            }

            VisualInfo info = timelineEvent.GetVisual(renderInfo, ConversionFactor);
            if (info?.Visual == null)
                return;
            var visual = info.Visual;

            var height = 0.0;
            var width = info.Size.Width;
            if (!info.IsSpecificSize)
            {
                // Without a specific size the visual's own Width is used; an unset Width is NaN
                // and gives a NaN position.
                width = (double)visual.GetValue(FrameworkElement.WidthProperty);
            }
            switch (info.AlignmentX)
            {
                // Left alignment places the visual to the left of its time point, ending at x.
                case AlignmentX.Left:
                    x -= width;
                    break;

                case AlignmentX.Center:
                    x -= width / 2;
                    break;

                case AlignmentX.Right:
                    break;
            }

            var y = 0.0;
            height = info.Size.Height;
            if (!info.IsSpecificSize)
            {
                height = (double)visual.GetValue(FrameworkElement.HeightProperty);
            }
            switch (info.AlignmentY)
            {
                case AlignmentY.Top:
                    break;

                case AlignmentY.Center:
                    y = (InternalHeight / 2) - (height / 2);
                    break;

                case AlignmentY.Bottom:
                    y = InternalHeight - height;
                    break;
            }

            visual.SetValue(Canvas.LeftProperty, x);
            visual.SetValue(Canvas.TopProperty, y);

            VisualsLayer layer = GetVisualsLayer(timelineEvent);
            layer.AddChild(visual);
        }

        /// <summary>
        /// Gets the visuals layer of a timeline event.
        /// </summary>
        /// <param name="timelineEvent">The timeline event.</param>
        /// <returns>A visuals layer.</returns>
        private VisualsLayer GetVisualsLayer(ITimelineEvent timelineEvent)
        {
            if (PlaybackTimelinePresenter.IsBlockingEvent(timelineEvent))
                return m_layerBlocking;

            if (PlaybackTimelinePresenter.IsSequence(timelineEvent))
                return m_layerSequences;

            return m_layerEvents;
        }

        /// <summary>
        /// Updates the ticks spacing in this preview.
        /// </summary>
        /// <remarks>
        /// The ticks spacing is required when any events (as opposed to sequences) are in view. The events
        /// require visiual-span, which explains the 10 magic number. See <see cref="TICK_SPACING"/>.
        /// </remarks>
        private void UpdateTickSpacing()
        {
            TimeSpan timeSpan = EndTime - BeginTime;
            // Milliseconds covered by TICK_SPACING pixels; 2 px are taken off the width. E.g.
            // 600000 ms across 602 px gives 10000 ms.
            double nMilliSecPerPixel = TICK_SPACING * timeSpan.TotalMilliseconds / (ActualWidth - 2);

            List<TickInterval> tickIntervals = PlaybackTimeline.TickIntervals;

            // Find the interval to use when drawing ticks
            for (int i = 0; i < tickIntervals.Count; i++)
            {
                if (i < tickIntervals.Count - 1)
                {
                    // The first interval whose bracket contains the value wins, and the next
                    // larger interval is used so ticks are at least TICK_SPACING apart. A value
                    // below the first entry matches nothing and falls to the last, largest
                    // interval.
                    if (nMilliSecPerPixel >= tickIntervals[i].MilliSec && nMilliSecPerPixel < tickIntervals[i + 1].MilliSec)
                    {
                        m_tickInterval = tickIntervals[i + 1];
                        break;
                    }
                }
                else
                {
                    m_tickInterval = tickIntervals[i];
                    break;
                }
            }
        }

        /// <summary>
        /// SizeChanged event handler.  This event handler redraws the layers.
        /// </summary>
        protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
        {
            base.OnRenderSizeChanged(sizeInfo);
            ArrangeLayers();
        }
        #endregion

        #region Private Methods - Events Subscription

        /// <summary>
        /// Subscribes the event.
        /// </summary>
        /// <param name="timelineEvent">The timeline event.</param>
        private void SubscribeEvent(ITimelineEvent timelineEvent)
        {
            if (timelineEvent != null)
            {
                timelineEvent.Popup += OnPlaybackEvent_Popup;
            }
        }

        /// <summary>
        /// Unsubscribes the event.
        /// </summary>
        /// <param name="timelineEvent">The timeline event.</param>
        private void UnsubscribeEvent(ITimelineEvent timelineEvent)
        {
            if (timelineEvent != null)
            {
                timelineEvent.Popup -= OnPlaybackEvent_Popup;
            }
        }

        /// <summary>
        /// Shows the popup for a timeline event.
        /// </summary>
        /// <param name="timelineEvent">The timeline event.</param>
        private void ShowPopup(ITimelineEvent timelineEvent)
        {
            if (timelineEvent == null)
                throw new ArgumentNullException();

            var content = timelineEvent.GetPopupContent(Workspace);
            m_gridPopup.Children.Clear();
            m_gridPopup.Children.Add(content);

            double fX = GetXFromPos(timelineEvent.EventTime);
            if (fX < 0)
                fX = 0;

            m_popup.Focusable = false;
            m_popup.StaysOpen = true;
            m_popup.PlacementTarget = m_border;
            m_popup.Placement = TooltipPlacement;
            // The vertical offset differs by placement so the popup sits clear of the strip above
            // or below it.
            m_popup.PlacementRectangle = TooltipPlacement == PlacementMode.Bottom ? new Rect(fX, 48, 0, 0) : new Rect(fX, -24, 0, 0);
            m_popup.IsOpen = true;
        }

        /// <summary>
        /// Hides the popup.
        /// </summary>
        private void HidePopup()
        {
            m_popup.IsOpen = false;
        }

        #endregion Private Methods - Events Subscription

        #region Mouse Events

        /// <summary>
        /// On losing the focus, cleanup (to avoid surprises => popups being kept open)
        /// </summary>
        protected override void OnLostFocus(RoutedEventArgs e)
        {
            base.OnLostFocus(e);
            HidePopup();
        }

        /// <summary>
        /// Update the pointedTime and lastCenterOffset.
        /// Those 2 value represent the last time pointer when the mouse
        /// is over the timeline and the relative position between the pointer and the center.
        /// </summary>
        private void OnCanvasMouseMove(object sender, MouseEventArgs e)
        {
            // The position is taken relative to the control while the time mapping uses canvas
            // width, so any offset of the canvas shifts PointedTime slightly.
            Point clickedPos = e.GetPosition(this);
            PointedTime = GetPosFromX(clickedPos.X);
            PointedCenterOffset = clickedPos.X;
        }

        /// <summary>
        /// Show/Hide the popup on mouse over/out the interested event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnPlaybackEvent_Popup(object sender, PopupEventArgs e)
        {
            ITimelineEvent playbackEvent = sender as ITimelineEvent;
            if (playbackEvent != null)
            {
                if (e.IsVisible)
                    ShowPopup(playbackEvent);
                else
                    HidePopup();
            }
        }
        #endregion

        #region Data Provider Events

        /// <summary>
        /// Called when the data provider receives events.
        /// </summary>
        /// <param name="sender">The sender of the event.</param>
        /// <param name="e">The <see cref="PlaybackEventReceivedEventArgs"/> event arguments.</param>
        private void OnDataProvider_EventsReceived(object sender, PlaybackEventReceivedEventArgs e)
        {
            foreach (var evt in e.Events)
            {
                SubscribeEvent(evt);
                // Events from the presenter are owned here and disposed either when cleared or
                // when this control is disposed.
                m_lstCleanupEvents.Add(evt);
            }
        }

        /// <summary>
        /// Called when the data provder clears events.
        /// </summary>
        /// <param name="sender">The sender of the event.</param>
        /// <param name="e">The <see cref="PlaybackEventsClearedEventArgs"/> event arguments.</param>
        private void OnDataProvider_EventsCleared(object sender, PlaybackEventsClearedEventArgs e)
        {
            foreach (var evt in e.Events)
            {
                UnsubscribeEvent(evt);
                // Disposed as soon as they are cleared; the presenter must not reuse these
                // instances afterwards.
                evt.Dispose();
                m_lstCleanupEvents.Remove(evt);
            }
        }

        protected override void OnMouseWheel(object sender, MouseWheelEventArgs e)
        {
            // The wheel zooms only while Control is held, and no other modifier, so plain
            // scrolling passes through.
            if (Keyboard.Modifiers != ModifierKeys.Control) return;
            base.OnMouseWheel(sender, e);
        }

        #endregion

        #region TimeZone Events

        /// <summary>Handle time zone changes.</summary>
        /// <param name="sender">The sender of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> object.</param>
        private void OnServiceTimeZone_Modified(object sender, EventArgs e)
        {
            // Only ticks depend on the time zone; event positions use raw times and are not
            // redrawn.
            ArrangeTicks();
        }
        #endregion

        #region IDisposable

        /// <summary>Releases unmanaged and - optionally - managed resources.</summary>
        /// <param name="disposing">
        ///     <c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged
        ///     resources.
        /// </param>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Turning zoom off first makes any zoom call arriving during teardown return
                // early.
                IsZoomEnabled = false;

                foreach (var layer in Layers)
                {
                    if (layer != null)
                    {
                        layer.Dispose();
                    }
                }

                // Layers are disposed before their events and the presenter, and events before the
                // presenter is unsubscribed.
                DisposeEvents();

                if (m_presenter != null)
                {
                    UnsubscribeDataProvider();
                    m_presenter.Dispose();
                    m_presenter = null;
                }

                if (TimeZoneService != null)
                {
                    UnsubscribeTimeZoneService();
                    TimeZoneService = null;
                }
            }
        }

        /// <summary>Releases the unmanaged resources and disposes of the managed resources used by the <see cref="PlaybackTimelinePreview"/> class.</summary>
        public void Dispose()
        {
            Dispose(true);
        }

        ~PlaybackTimelinePreview()
        {
            // The finalizer passes false, so managed event handlers and layers are left untouched.
            Dispose(false);

            MemoryProfiler.RemoveInstance(this);
        }
        #endregion
    }
}
