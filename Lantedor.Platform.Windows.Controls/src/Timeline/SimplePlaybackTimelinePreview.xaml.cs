/*
 * WPF user control that draws a playback timeline preview on four visual layers (sequences, ticks,
 * events, blocking) by mapping each time between BeginTime and EndTime linearly onto the control's
 * width. ArrangeLayers rebuilds every layer from the presenter's collections, and it runs on each
 * render size change. Events arriving through the presenter's EventsReceived are not drawn there;
 * they are only subscribed for popups and kept for cleanup. The first DataContext that is an
 * IMonitorContext with a workspace supplies Workspace and TimeZoneService, and time zone changes
 * redraw only the ticks. Mouse moves publish the pointed time and X through dependency properties.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Lantedor.Diagnostics;
using Lantedor.Epsilon.Common.Interfaces.Monitors;
using Lantedor.Synergis.Common.Interfaces.Services;
using Lantedor.Synergis.Common.Interfaces.PlaybackTimeline;
using Lantedor.Windows.Controls;

namespace Lantedor.Platform.Windows.Controls.Timeline
{
    public partial class SimplePlaybackTimelinePreview : UserControl, IDisposable
    {
        #region Public Attributes

        /// <summary>
        /// X of the mouse in this control's coordinates, written by the mouse-move handler;
        /// defaults to 0.
        /// </summary>
        public static readonly DependencyProperty PointedCenterOffsetProperty = DependencyProperty.Register("PointedCenterOffset", typeof(double), typeof(SimplePlaybackTimelinePreview), new PropertyMetadata(0.0));

        /// <summary>
        /// Time under the mouse; stays DateTime.MinValue until the first mouse move.
        /// </summary>
        public static readonly DependencyProperty PointedTimeProperty = DependencyProperty.Register("PointedTime", typeof(DateTime), typeof(SimplePlaybackTimelinePreview), new PropertyMetadata(DateTime.MinValue));

        #endregion

        #region Private Attributes

        /// <summary>
        /// Not readonly because Dispose sets it to null, after which DataProvider returns null.
        /// </summary>
        private PlaybackTimelinePresenter m_presenter = new PlaybackTimelinePresenter();
        /// <summary>
        /// Events received from the presenter whose Popup event is subscribed; DisposeEvents
        /// unsubscribes, disposes and removes them.
        /// </summary>
        private readonly List<ITimelineEvent> m_lstCleanupEvents = new List<ITimelineEvent>();

        /// <summary>
        /// Setting BeginTime or EndTime does not redraw; ArrangeLayers must be called afterwards.
        /// </summary>
        private DateTime m_dtBeginTime;
        private DateTime m_dtEndTime;

        // Interval between the ticks, grabbed in TickIntervals
        private const int TICK_SPACING = 10;
        /// <summary>
        /// Chosen by UpdateTickSpacing at the start of every ArrangeTicks call.
        /// </summary>
        private TickInterval m_tickInterval;

        #endregion

        #region Public Properties

        /// <summary>
        /// Assigning this setter does not subscribe to Modified; only OnDataContextChanged
        /// subscribes.
        /// </summary>
        public ITimeZoneService TimeZoneService { get; set; }

        /// <summary>
        /// Set at most once, from the first IMonitorContext carrying a workspace, and passed to
        /// GetPopupContent.
        /// </summary>
        private Lantedor.Epsilon.Common.Interfaces.Workspace.IWorkspace Workspace { get; set; }

        public PlaybackTimelinePresenter DataProvider
        {
            get
            {
                return m_presenter;
            }
        }

        public DateTime BeginTime
        {
            get
            {
                return m_dtBeginTime;
            }
            set
            {
                m_dtBeginTime = value;
            }
        }

        public DateTime EndTime
        {
            get
            {
                return m_dtEndTime;
            }
            set
            {
                m_dtEndTime = value;
            }
        }

        #endregion

        #region Private Properties

        /// <summary>
        /// Builds a new list on each call; entries may be null, which Dispose checks for.
        /// </summary>
        private IEnumerable<VisualsLayer> Layers
        {
            get
            {
                return new List<VisualsLayer>()
                {
                    m_layerEvents,
                    m_layerSequences,
                    m_layerTicks,
                    m_layerBlocking
                };
            }
        }

        /// <summary>
        /// Milliseconds per unit of width, handed to GetVisual. A 60000 ms window over 600 units
        /// gives 100. A zero width returns 1 so the division never runs.
        /// </summary>
        internal double ConversionFactor
        {
            get
            {
                if (ActualWidth == 0)
                {
                    return 1;
                }
                return (EndTime - BeginTime).TotalMilliseconds / ActualWidth;
            }
        }

        /// <summary>
        /// Height and width here come from the canvas, while GetXFromPos and the tick lengths use
        /// the control's ActualWidth and ActualHeight.
        /// </summary>
        private double InternalHeight
        {
            get
            {
                return m_canvas.ActualHeight;
            }
        }

        private double InternalWidth
        {
            get
            {
                return m_canvas.ActualWidth;
            }
        }

        #endregion

        #region Public Attributes

        public double PointedCenterOffset
        {
            get
            {
                return (double)GetValue(PointedCenterOffsetProperty);
            }
            set
            {
                SetValue(PointedCenterOffsetProperty, value);
            }
        }

        public DateTime PointedTime
        {
            get
            {
                return (DateTime)GetValue(PointedTimeProperty);
            }
            set
            {
                SetValue(PointedTimeProperty, value);
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// The presenter is subscribed before any data can arrive; AddInstance is paired with
        /// RemoveInstance in the finalizer.
        /// </summary>
        public SimplePlaybackTimelinePreview()
        {
            InitializeComponent();
            InitializeDataProvider();
            DataContextChanged += OnDataContextChanged;
            MemoryProfiler.AddInstance(this);
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Each Arrange step clears its own layer before rebuilding, so repeated calls never
        /// accumulate visuals.
        /// </summary>
        public void ArrangeLayers()
        {
            ArrangeSequences();
            ArrangeTicks();
            ArrangeEvents();
            ArrangeBlocking();
        }

        #endregion

        #region Private Methods

        private void InitializeDataProvider()
        {
            SubscribeDataProvider();
        }

        private void SubscribeDataProvider()
        {
            m_presenter.EventsReceived += OnDataProvider_EventsReceived;
        }

        private void UnsubscribeDataProvider()
        {
            m_presenter.EventsReceived -= OnDataProvider_EventsReceived;
        }

        // ITimeZoneService.Modified will fire when the user sets the display time zone
        private void SubscribeTimeZoneService()
        {
            if (TimeZoneService != null)
            {
                TimeZoneService.Modified += OnServiceTimeZone_Modified;
            }
        }

        private void UnsubscribeTimeZoneService()
        {
            if (TimeZoneService != null)
            {
                TimeZoneService.Modified -= OnServiceTimeZone_Modified;
            }
        }

        /// <summary>
        /// InsertEvent picks the layer through GetVisualsLayer, so a sequence that also counts as
        /// blocking ends up in the blocking layer, not in m_layerSequences.
        /// </summary>
        private void ArrangeSequences()
        {
            m_layerSequences.Clear();
            foreach (ITimelineEvent sequence in m_presenter.Sequences)
            {
                InsertEvent(sequence);
            }
        }

        private void ArrangeEvents()
        {
            m_layerEvents.Clear();
            foreach (ITimelineEvent evt in m_presenter.Events)
            {
                InsertEvent(evt);
            }
        }

        private void ArrangeBlocking()
        {
            m_layerBlocking.Clear();
            foreach (ITimelineEvent evt in m_presenter.Blocking)
            {
                InsertEvent(evt);
            }
        }

        /// <summary>
        /// Draws all tick lines into one DrawingVisual, aligned to round clock times and spaced by
        /// the chosen tick interval.
        /// </summary>
        private void ArrangeTicks()
        {
            // Clear the render panel and the ticks shapes
            m_layerTicks.Clear();

            // Ticks are visual, nothing special, no interaction, no window, we use our DrawingContext
            DrawingVisual ticksVisual = new DrawingVisual();
            DrawingContext context = ticksVisual.RenderOpen();

            // Must run first, because the flags and the tick count below read m_tickInterval.
            UpdateTickSpacing();

            // If the start offset is start of second, stop drawing the seconds
            bool drawSec = m_tickInterval.MilliSec < 200;
            // Thresholds are 200 ms, 10 s, 10 min and 4 h; the larger the interval, the more
            // BeginTime fields are added to millisecs.
            bool drawMillis = m_tickInterval.MilliSec < 10000;
            bool drawMins = m_tickInterval.MilliSec < 600000;
            bool drawHours = m_tickInterval.MilliSec < 14400000;

            // millisecs is how far BeginTime lies past the last round boundary. For a 5000 ms
            // interval and BeginTime 12:00:07.250, the seconds are added but the minutes are not,
            // giving 7250, so the ticks fall on 12:00:00, 12:00:05, 12:00:10 and so on.
            long millisecs = BeginTime.Millisecond;
            if (!drawSec)
            {
                millisecs += BeginTime.Second * 1000L;
            }
            if (!drawMillis)
            {
                millisecs += BeginTime.Minute * 60000L;
            }
            if (!drawMins)
            {
                millisecs += BeginTime.Hour * 3600000L;
            }
            if (!drawHours)
            {
                // For intervals of 4 h or more, alignment goes back to the start of the month.
                millisecs += (BeginTime.Day - 1) * 86400000L;
            }

            TimeSpan timeSpan = EndTime - BeginTime;
            // Ticks needed from the aligned start to EndTime. A 60000 ms window with millisecs
            // 7250 and a 5000 ms interval gives 13.45, so i runs 0..13 and the last tick is 57750
            // ms after BeginTime.
            double nTickNumber = (timeSpan.TotalMilliseconds + millisecs) / m_tickInterval.MilliSec;

            // For all ticks
            for (int i = 0; i <= nTickNumber; i++)
            {
                // Start with the current time increased by the tick spacing
                DateTime dtTicks = BeginTime.AddMilliseconds(i * (double)m_tickInterval.MilliSec - millisecs);

                double nX = GetXFromPos(dtTicks);

                // Minor ticks are 11% of the control height and every MajorTick-th tick is 22%; a
                // MajorTick of 0 means no major ticks.
                double nYh = ActualHeight * 0.11;

                // If there is a major tick, extend the length of the tick
                if (m_tickInterval.MajorTick != 0 && i % m_tickInterval.MajorTick == 0)
                {
                    nYh = ActualHeight * 0.22;
                }

                // Tick 0 lies at or before BeginTime and is never drawn; other ticks left of the
                // control are skipped by the nX check.
                if ((i > 0) && nX >= 0)
                {
                    // Lines rise from the bottom of the canvas.
                    context.DrawLine(new Pen(new SolidColorBrush(Colors.Gray), 1), new Point(nX, InternalHeight - nYh), new Point(nX, InternalHeight));
                }
            }

            // The context must be closed before the visual is added, or its drawing is not
            // committed.
            context.Close();
            m_layerTicks.AddChild(ticksVisual);
        }

        private void DisposeEvents()
        {
            DisposeEvents(null);
        }

        /// <summary>
        /// A null type handles every event; otherwise only events of exactly that runtime type, not
        /// subclasses. The loop runs over a copy, because removing from the list while enumerating
        /// it would throw.
        /// </summary>
        private void DisposeEvents(Type type)
        {
            foreach (ITimelineEvent evt in m_lstCleanupEvents.ToArray())
            {
                if (type == null || evt.GetType() == type)
                {
                    UnsubscribeEvent(evt);
                    evt.Dispose();
                    m_lstCleanupEvents.Remove(evt);
                }
            }
        }

        // Gets the date from the X position on the control
        private DateTime GetPosFromX(double nX)
        {
            // Example: a window from 10:00:00 to 10:01:00 with canvas width 600 maps X 150 to
            // 10:00:15. This scales by the canvas width, while GetXFromPos scales by the control
            // width, so the two invert each other only when those widths match.
            DateTime dtBeginTime = BeginTime;

            TimeSpan tsInterval = EndTime - dtBeginTime;

            // Calculate the offset (X) per the control Rect and the position asked, convert it 
            // for the Session Interval time length, add this offset to the begin time and return
            DateTime dtPos = dtBeginTime.AddMilliseconds((nX * tsInterval.TotalMilliseconds) / InternalWidth);

            return dtPos;
        }

        // Gets the X position on the control from the date
        private double GetXFromPos(DateTime dtPos)
        {
            // An empty interval sends every time to X 0 instead of dividing by zero.
            if (m_dtEndTime == m_dtBeginTime)
            {
                return 0;
            }

            // This is the offset from the begin time, and convert this into millis
            TimeSpan tsOffset = dtPos - m_dtBeginTime;

            // This is the length of the Session Interval, in millis
            TimeSpan tsInterval = m_dtEndTime - m_dtBeginTime;


            // Calculate the offset (X) per the Session interval time and the position asked, 
            // convert it for the control Rect and return

            return tsOffset.TotalMilliseconds * ActualWidth / tsInterval.TotalMilliseconds;
        }

        // Places the event on the control
        private void InsertEvent(ITimelineEvent timelineEvent)
        {
            // The rect spans the full canvas height. Sequences take their width from
            // EventTime+Duration, never below 0, while other events keep the fixed width of 3.
            bool bSequence = PlaybackTimelinePresenter.IsSequence(timelineEvent);

            Rect fatRect = new Rect(0, 0, 3, InternalHeight);

            // Set the position and the length
            fatRect.X = GetXFromPos(timelineEvent.EventTime);

            if (bSequence)
            {
                fatRect.Width = Math.Max(0, GetXFromPos(timelineEvent.EventTime + timelineEvent.Duration) - fatRect.Left);
            }

            double nX = fatRect.X;

            // A rect that starts left of the control but reaches into it is clipped at 0. X −20
            // with width 50 becomes X 0 with width 30; a rect lying wholly to the left stays
            // unchanged.
            if (nX < 0 && fatRect.Width + nX >= 0)
            {
                fatRect.Width += nX;
                fatRect.X = 0;
                nX = 0;
            }

            // If the event supplies no visual info or no visual, nothing is drawn.
            VisualInfo visualInfo = timelineEvent.GetVisual(fatRect, ConversionFactor);

            if (visualInfo == null)
            {
                return;
            }


            Visual visual = visualInfo.Visual;

            if (visual == null)
            {
                return;
            }

            // IsSpecificSize uses the reported size; otherwise the visual's own Width and Height
            // dependency properties are read.
            double nWidth = visualInfo.Size.Width;
            if (!visualInfo.IsSpecificSize)
            {
                nWidth = (double)visual.GetValue(FrameworkElement.WidthProperty);
            }

            // With width 20 at nX 100, Left gives 80 (the visual ends at the event), Center gives
            // 90, and Right keeps 100 (the visual starts at the event).
            switch (visualInfo.AlignmentX)
            {
                case AlignmentX.Left:
                    nX -= nWidth;
                    break;
                case AlignmentX.Center:
                    nX -= nWidth / 2;
                    break;
                case AlignmentX.Right:
                    break;
            }

            double nY = 0;

            double nHeight = visualInfo.Size.Height;
            if (!visualInfo.IsSpecificSize)
            {
                nHeight = (double)visual.GetValue(FrameworkElement.HeightProperty);
            }

            // Top stays at 0, Center centres vertically within the canvas height, and Bottom sits
            // flush with the bottom of the canvas.
            switch (visualInfo.AlignmentY)
            {
                case AlignmentY.Top:
                    break;
                case AlignmentY.Center:
                    nY = (InternalHeight / 2) - (nHeight / 2);
                    break;
                case AlignmentY.Bottom:
                    nY = InternalHeight - nHeight;
                    break;
            }

            // Position the visual on the canvas and add it to its layer
            visual.SetValue(Canvas.LeftProperty, nX);
            visual.SetValue(Canvas.TopProperty, nY);

            VisualsLayer visualsLayer = GetVisualsLayer(timelineEvent);
            visualsLayer.AddChild(visual);
        }


        private VisualsLayer GetVisualsLayer(ITimelineEvent timelineEvent)
        {
            // Blocking is checked before sequence, so an event that is both goes to the blocking
            // layer.
            if (PlaybackTimelinePresenter.IsBlockingEvent(timelineEvent))
            {
                return m_layerBlocking;
            }
            if (PlaybackTimelinePresenter.IsSequence(timelineEvent))
            {
                return m_layerSequences;
            }
            return m_layerEvents;
        }


        // The tick spacing depends on the width, the smallest tick hides the inferiors
        private void UpdateTickSpacing()
        {
            // timeSpanPerTick is the time covered by TICK_SPACING units of the width less 2. For
            // 60000 ms over a width of 602 it is 1000.
            TimeSpan timeSpan = EndTime - BeginTime;

            // This represents the number of milliseconds a tick is worth
            double timeSpanPerTick = TICK_SPACING * timeSpan.TotalMilliseconds / (ActualWidth - 2);
            List<TickInterval> lstTicks = PlaybackTimeline.TickIntervals;

            // Get the right tick
            for (int i = 0; i < lstTicks.Count; i++)
            {
                if (i < lstTicks.Count - 1)
                {
                    if (timeSpanPerTick >= lstTicks[i].MilliSec && timeSpanPerTick < lstTicks[i + 1].MilliSec)
                    {
                        m_tickInterval = lstTicks[i + 1];
                        break;
                    }
                }
                else
                {
                    m_tickInterval = lstTicks[i];
                    break;
                }
            }
        }

        #endregion

        #region Events

        protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
        {
            base.OnRenderSizeChanged(sizeInfo);
            // Every X position depends on the width, so all layers are rebuilt on each size
            // change.
            ArrangeLayers();
        }

        private void SubscribeEvent(ITimelineEvent timelineEvent)
        {
            if (timelineEvent != null)
            {
                timelineEvent.Popup += OnPlaybackEvent_Popup;
            }
        }

        private void UnsubscribeEvent(ITimelineEvent timelineEvent)
        {
            if (timelineEvent != null)
            {
                timelineEvent.Popup -= OnPlaybackEvent_Popup;
            }
        }

        /// <summary>
        /// The popup grid content is replaced on each call. The popup is placed at the event's X,
        /// clamped to 0, and shifted up by the popup's current height relative to m_border. With
        /// StaysOpen true, it closes only through HidePopup.
        /// </summary>
        private void ShowPopup(ITimelineEvent timelineEvent)
        {
            if (timelineEvent == null)
            {
                throw new ArgumentNullException();
            }

            // Content
            UIElement content = timelineEvent.GetPopupContent(Workspace);

            m_gridPopup.Children.Clear();
            m_gridPopup.Children.Add(content);

            // Position
            double nX = GetXFromPos(timelineEvent.EventTime);

            if (nX < 0)
            {
                nX = 0;
            }
            m_popup.Focusable = false;
            m_popup.StaysOpen = true;
            m_popup.PlacementTarget = m_border;
            m_popup.PlacementRectangle = new Rect(nX, -m_popup.ActualHeight, 0, 0);

            // Show
            m_popup.IsOpen = true;
        }

        private void HidePopup()
        {
            m_popup.IsOpen = false;
        }

        protected override void OnLostFocus(RoutedEventArgs e)
        {
            base.OnLostFocus(e);
            // Losing focus always closes any open popup.
            HidePopup();
        }

        private void OnCanvasMouseMove(object sender, MouseEventArgs e)
        {
            // The position is taken relative to this control but converted with the canvas width
            // in GetPosFromX.
            Point mousePosition = e.GetPosition(this);
            PointedTime = GetPosFromX(mousePosition.X);
            PointedCenterOffset = mousePosition.X;
        }

        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            IMonitorContext monitorContext = DataContext as IMonitorContext;
            if (monitorContext != null)
            {
                // The Workspace == null check makes later DataContext changes leave the workspace
                // and time zone service unchanged, so Modified is subscribed at most once here.
                if (monitorContext.Workspace != null && Workspace == null)
                {
                    Workspace = monitorContext.Workspace;
                    TimeZoneService = Workspace.Services.Get<ITimeZoneService>();
                    SubscribeTimeZoneService();
                }
            }
        }

        private void OnPlaybackEvent_Popup(object sender, PopupEventArgs e)
        {
            // Only senders that are ITimelineEvent are handled; IsVisible chooses between showing
            // and hiding.
            ITimelineEvent timelineEvent = sender as ITimelineEvent;
            if (timelineEvent != null)
            {
                if (e.IsVisible)
                {
                    ShowPopup(timelineEvent);
                }
                else
                {
                    HidePopup();
                }
            }
        }

        private void OnDataProvider_EventsReceived(object sender, PlaybackEventReceivedEventArgs e)
        {
            // Subscribe for popup events of timeline events
            foreach (ITimelineEvent evt in e.Events)
            {
                SubscribeEvent(evt);
                m_lstCleanupEvents.Add(evt);
            }
        }

        // This is required because the tick interval is related to the time zone the user is currently in
        // It is also related to the time on the timeline which needs to be recalculated for the proper time zone
        private void OnServiceTimeZone_Modified(object sender, EventArgs e)
        {
            // Only the ticks are redrawn; event and sequence positions are left as they are.
            ArrangeTicks();
        }

        #endregion

        #region Dispose

        protected virtual void Dispose(bool disposing)
        {
            // Nothing is released when called from the finalizer with false. Popup handlers are
            // removed before each event is disposed, and the presenter and time zone service are
            // unsubscribed before being nulled, so a second call skips them.
            if (disposing)
            {
                foreach (VisualsLayer layer in Layers)
                {
                    if (layer != null)
                    {
                        layer.Dispose();
                    }
                }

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

                DataContextChanged -= OnDataContextChanged;
            }
        }

        public void Dispose()
        {
            // GC.SuppressFinalize is not called, so the finalizer still runs later; with false it
            // only removes the instance from MemoryProfiler.
            Dispose(true);
        }

        ~SimplePlaybackTimelinePreview()
        {
            Dispose(false);
            // Pairs with MemoryProfiler.AddInstance in the constructor.
            MemoryProfiler.RemoveInstance(this);
        }

        #endregion
    }
}
