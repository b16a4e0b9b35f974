/*
 * Draws an editable time grid of 24 hour columns against one, three or seven day rows, and turns
 * mouse drags into coverage edits on one or more coloured schedules held in m_availableSchedules.
 * OnRender stores its drawing context in a field and calls the Draw helpers, so they only work
 * during a render. Mouse handling keeps cells in quarter-hour units (0 to 95 across the day), with
 * rows from 0 and -1 for the header row or day column. OnButtonDown records the start cell and
 * mode, OnMouseMove follows the current cell, and OnButtonUp turns the range into coverage: a
 * left-button drag adds it to the selected schedule and removes it from the others, and any other
 * press removes it from all. Holding the left button on one cell for a second opens a TimeExpander
 * popup instead. The grid type decides each schedule's coverage class and the row count, and the
 * control width decides whether hour, half-hour or quarter-hour columns are shown.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using Lantedor.Sentinel.Common.Config;
using Lantedor.Sentinel.Common.Config.Enumerations;
using Lantedor.Sentinel.Common.XmlBusinessObjects.Coverage;
using Lantedor.Synergis.Common.Config.Enumerations;
using Lantedor.Windows.Controls;

namespace Lantedor.Platform.Windows.Controls
{
    /// <summary>
    /// Represents a weekly/daily/overlapped schedule control.
    /// </summary>
    public partial class ScheduleControl : UserControl
    {
        #region Static Fields

        /// <summary>
        /// Bound in the constructor to the attached ControlBehavior.IsReadOnly of this same
        /// control; when true, drags show no tracking highlight and OnButtonUp changes no coverage.
        /// </summary>
        public static readonly DependencyProperty IsReadOnlyProperty =
            DependencyProperty.Register("IsReadOnly", typeof(bool), typeof(ScheduleControl));

        /// <summary>
        /// Horizontal distance from the centre of the drawing region to the centre of the pointed
        /// column, set by UpdatePointedTime; negative when the column lies left of centre.
        /// </summary>
        public static readonly DependencyProperty PointedCenterOffsetProperty =
            DependencyProperty.Register("PointedCenterOffset", typeof(double), typeof(ScheduleControl));

        /// <summary>
        /// Time of the column under the pointer or being dragged, derived by UpdatePointedTime from
        /// the cell's quarter-hour index.
        /// </summary>
        public static readonly DependencyProperty PointedTimeProperty =
            DependencyProperty.Register("PointedTime", typeof(DateTime), typeof(ScheduleControl));

        /// <summary>
        /// True while PointedTime refers to a real column; cleared when the pointer leaves the
        /// control, leaves the grid or sits on the day column.
        /// </summary>
        public static readonly DependencyProperty PointedTimeDisplayedProperty =
            DependencyProperty.Register("PointedTimeDisplayed", typeof(bool), typeof(ScheduleControl));

        /// <summary>
        /// Id used by the parameterless GetCoverage and SetCoverage, and by the placeholder
        /// schedule that OnGridTypeChanged creates when none exist.
        /// </summary>
        private static readonly byte DefaultScheduleId = 0;

        #endregion

        #region Fields

        /// <summary>
        /// One-shot long-press timer: each press stops and restarts it, and its own tick stops it,
        /// so ShowTimeExpander runs at most once per press.
        /// </summary>
        private readonly DispatcherTimer m_expandTimer = new DispatcherTimer();
        /// <summary>
        /// When false, no day column is drawn and DaysWidth is 0.
        /// </summary>
        protected bool m_bShowDays = true;
        /// <summary>
        /// Hovered cell, or (-1,-1) when none; X is in quarter-hour units and Y is the row index.
        /// </summary>
        protected Point m_cellHover = new Point(-1, -1);
        /// <summary>
        /// Cell where the current drag began, with X already scaled to quarter-hour units; reset to
        /// (-1,-1) when the drag ends, so a late timer tick cannot match it and open the expander.
        /// </summary>
        protected Point m_cellStartTrack = new Point(-1, -1);
        /// <summary>
        /// Latest cell reached by the drag; together with m_cellStartTrack it bounds both the
        /// highlighted cells and the committed range.
        /// </summary>
        protected Point m_cellTracking = new Point(-1, -1);
        /// <summary>
        /// All schedules keyed by id; serves as the selector's ItemsSource and is iterated by
        /// drawing, hit-testing and UpdateCoverage.
        /// </summary>
        protected ObservableDictionary<byte, SelectionSchedule> m_availableSchedules;
        /// <summary>
        /// Set at the start of each OnRender and used by every Draw helper, so those helpers draw
        /// into the current render only.
        /// </summary>
        protected DrawingContext m_drawingContext;
        /// <summary>
        /// Column resolution chosen from the control width by UpdateHourDisplay; drives
        /// HorizontalCellCount, GetVisibleCell and which cells and grid lines are drawn.
        /// </summary>
        protected HourDisplay m_hourDisplay;
        /// <summary>
        /// Target of left-button drags; while it is null, presses are ignored.
        /// </summary>
        protected SelectionSchedule m_selectedSchedule;
        /// <summary>
        /// Button of the current or last drag: true adds to the selected schedule, false removes.
        /// </summary>
        private bool m_bTrackingLeftButton;
        /// <summary>
        /// Cached width of the day-label column; null makes DaysWidth recompute it, which
        /// OnGridTypeChanged forces.
        /// </summary>
        private double? m_daysWidth;
        private GridType m_gridType;
        private bool m_is12HourFormat;
        /// <summary>
        /// True while the only schedule is the placeholder made by OnGridTypeChanged, so the next
        /// AddSelectionSchedule discards it first.
        /// </summary>
        private bool m_isDefaultSchedule;
        /// <summary>
        /// Set while the time expander popup is open; presses are ignored until OnPopupClosed
        /// clears it.
        /// </summary>
        private bool m_isPopupOpen;
        /// <summary>
        /// Last popup created; it is kept after closing, so OnRender and OnMouseMove test IsOpen as
        /// well as null.
        /// </summary>
        private BubblePopup m_popup;
        /// <summary>
        /// Expander shown in the open popup; set back to null when the popup closes.
        /// </summary>
        private TimeExpander m_timeExpander;
        /// <summary>
        /// Part of the grid the current drag selects; None outside a drag.
        /// </summary>
        private TrackingMode m_tracking;
        /// <summary>
        /// Raised with null arguments after a drag is committed on an editable control.
        /// </summary>
        public System.EventHandler ScheduleChanged;

        #endregion

        #region Constructors

        public ScheduleControl()
        {
            InitializeComponent();

            // Check whether 12-hour and or 24-hour format is used at current culture
            var timePattern = CultureInfo.CurrentCulture.DateTimeFormat.LongTimePattern;
            // A lowercase h in the long time pattern marks a 12-hour clock, which DrawTimeText
            // uses to label columns 12 and 1 to 11 instead of 0 to 23.
            if (timePattern.Contains("h") || timePattern.Contains("hh"))
            {
                m_is12HourFormat = true;
            }

            // Sizes the region for the initial grid type; UpdateGrid does not touch
            // m_availableSchedules, so it can run before that dictionary exists.
            UpdateGrid();
            m_availableSchedules = new ObservableDictionary<byte, SelectionSchedule>();
            m_scheduleSelection.ItemsSource = m_availableSchedules;

            SizeChanged += OnSizeChanged;

            // A width of 0 makes the computed column width negative, so the control starts in
            // whole-hour display until the first SizeChanged.
            UpdateHourDisplay(0);
            // Holding the left button on one cell for this long opens the time expander through
            // OnTimerExpandTick.
            m_expandTimer.Interval = TimeSpan.FromMilliseconds(1000);
            m_expandTimer.Tick += OnTimerExpandTick;

            IsEnabled = true;

            var binding = new Binding("(ControlBehavior.IsReadOnly)");
            binding.Source = this;
            SetBinding(IsReadOnlyProperty, binding);
        }

        #endregion

        #region Events

        public event EventHandler CoverageModified;

        /// <summary>
        /// Raises CoverageModified with empty arguments after every grid edit and for changes
        /// relayed from the time expander.
        /// </summary>
        private void OnCoverageModified()
        {
            if (CoverageModified != null)
            {
                CoverageModified(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Handler signature so the time expander's CoverageModified can be relayed through this
        /// control.
        /// </summary>
        private void OnCoverageModified(object sender, EventArgs e)
        {
            OnCoverageModified();
        }

        #endregion

        #region Properties

        public GridType GridType
        {
            get { return m_gridType; }
            // Every assignment, even of the same value, runs OnGridTypeChanged, which clears the
            // cached day-column width, may create the placeholder schedule and resets the row
            // count.
            set
            {
                m_gridType = value;
                OnGridTypeChanged();
            }
        }

        public bool IsReadOnly
        {
            get { return (bool)GetValue(IsReadOnlyProperty); }
            set { SetValue(IsReadOnlyProperty, value); }
        }

        public double PointedCenterOffset
        {
            get { return (double)GetValue(PointedCenterOffsetProperty); }
            set { SetValue(PointedCenterOffsetProperty, value); }
        }

        public DateTime PointedTime
        {
            get { return (DateTime)GetValue(PointedTimeProperty); }
            set { SetValue(PointedTimeProperty, value); }
        }

        public bool PointedTimeDisplayed
        {
            get { return (bool)GetValue(PointedTimeDisplayedProperty); }
            set { SetValue(PointedTimeDisplayedProperty, value); }
        }

        #endregion

        #region Protected Properties

        protected virtual double CellWidth
        {
            // One hour column: the region width minus the day column, split into 24; for example
            // 790 pixels with a 70-pixel day column gives 30 per hour.
            get { return (m_drawingRegion.ActualWidth - DaysWidth) / 24; }
        }

        protected virtual double DaysWidth
        {
            get
            {
                // Computed once per grid type: a single day uses CellHeight as the column width
                // and the other grid types use DayWidth.
                if (!m_daysWidth.HasValue)
                {
                    if (m_bShowDays)
                    {
                        m_daysWidth = GridType == GridType.SingleDay
                            ? ScheduleControlHelper.CellHeight
                            : ScheduleControlHelper.DayWidth;
                    }
                    else
                    {
                        m_daysWidth = 0;
                    }
                }

                return m_daysWidth.Value;
            }
        }

        /// <summary>
        /// Visible columns across the day: 24 whole hours, 48 half hours or 96 quarter hours;
        /// GetCellFromPoint counts in these columns and GetVisibleCell scales them back to quarter
        /// hours.
        /// </summary>
        protected virtual int HorizontalCellCount
        {
            get
            {
                if (m_hourDisplay == HourDisplay.HalfHour)
                {
                    return 48;
                }

                if (m_hourDisplay == HourDisplay.QuarterHour)
                {
                    return 96;
                }

                return 24;
            }
        }

        /// <summary>
        /// Storage resolution: cells are always indexed 0 to 95 as quarter hours, whatever
        /// resolution is displayed.
        /// </summary>
        protected virtual int MaximumHorizontalCellCount
        {
            get
            {
                return 96; // match greatest possible h resolution so all dimensions are calculated the same.
            }
        }

        /// <summary>
        /// Number of day rows (7, 3 or 1) set by UpdateGrid; rows run from 0 to LastDay - 1.
        /// </summary>
        private int LastDay { get; set; }

        #endregion

        #region Public Methods

        public void AddSelectionSchedule(byte id, string name, SolidColorBrush color)
        {
            // A placeholder schedule from OnGridTypeChanged is dropped as soon as a real schedule
            // is added, and the selection is dropped with it.
            if (m_isDefaultSchedule)
            {
                ClearSchedules();
            }

            CoverageBase coverage = null;
            // The coverage class follows the grid type; for any other grid type nothing is added.
            switch (m_gridType)
            {
                case GridType.Week:
                    coverage = new WeeklyCoverage();
                    break;
                case GridType.SingleDay:
                    coverage = new DailyCoverage();
                    break;
                case GridType.OverlappedDay:
                    coverage = new FuzzyDailyCoverage();
                    break;
            }

            if (coverage != null)
            {
                var selection = new SelectionSchedule(id, name, color, coverage);
                m_availableSchedules.Add(selection.Id, selection);

                // The first schedule added after a clear becomes the selected one.
                if (m_selectedSchedule == null)
                {
                    selection.IsSelected = true;
                    m_selectedSchedule = selection;
                }

                // The selector appears once there are two schedules; nothing here hides it again.
                if (m_availableSchedules.Count > 1)
                {
                    m_scheduleSelection.Visibility = Visibility.Visible;
                }
            }
        }

        public void ClearSchedules()
        {
            // Also clears the placeholder flag and the selection, so presses are ignored until a
            // schedule is added.
            m_availableSchedules.Clear();
            m_isDefaultSchedule = false;
            m_selectedSchedule = null;
        }

        public CoverageBase GetCoverage()
        {
            return GetCoverage(DefaultScheduleId);
        }

        public CoverageBase GetCoverage(byte id)
        {
            CoverageBase coverage = null;
            SelectionSchedule selection;
            // Returns null when no schedule has this id.
            m_availableSchedules.TryGetValue(id, out selection);
            if (selection != null)
            {
                coverage = selection.Coverage;
            }

            return coverage;
        }

        /// <summary>
        /// The complementary schedule is not based on any gridtype. It contains all the available time not included in the userdefined schedules.
        /// </summary>
        /// <returns>The available time</returns>
        public CoverageBase GetUnselectedCoverage()
        {
            CoverageBase retVal = null;
            // Only week grids produce an unselected coverage; other grid types return null.
            if (GridType == GridType.Week)
            {
                var unselectedWeek = new WeeklyCoverage();

                // By default return all day for each day of the week
                foreach (DayOfWeek day in Enum.GetValues(typeof(DayOfWeek)))
                {
                    // Each day starts from the result of DailyCoverage.AllDay's Clone, and every
                    // schedule's intervals for that day are then removed from it, so what remains
                    // is time no schedule covers.
                    unselectedWeek[day] = (DailyCoverage)DailyCoverage.AllDay.Clone();
                }

                foreach (var schedule in m_availableSchedules.Values)
                {
                    // Schedules holding other coverage types are skipped.
                    var week = schedule.Coverage as WeeklyCoverage;

                    if (week != null)
                    {
                        // For each schedule remove the defined coverage
                        foreach (DayOfWeek day in Enum.GetValues(typeof(DayOfWeek)))
                        {
                            var daily = week[day];
                            if (daily != null)
                            {
                                foreach (var item in daily.Items)
                                {
                                    // remove
                                    unselectedWeek[day].RemoveCoverage(item);
                                }
                            }
                        }
                    }
                }
                retVal = unselectedWeek;
            }
            return retVal;
        }

        public void SetCoverage(CoverageBase coverage)
        {
            SetCoverage(DefaultScheduleId, coverage);
        }

        public void SetCoverage(byte id, CoverageBase coverage)
        {
            // Switches the grid to the coverage's type before storing it; on an empty control the
            // GridType setter runs OnGridTypeChanged, which creates the placeholder under
            // DefaultScheduleId so the lookup below finds it.
            if (coverage is WeeklyCoverage)
            {
                if (GridType != GridType.Week)
                {
                    GridType = GridType.Week;
                }
            }
            else if (coverage is DailyCoverage && GridType != GridType.SingleDay)
            {
                GridType = GridType.SingleDay;
            }

            // Checked apart from the chain above, so a FuzzyDailyCoverage ends on OverlappedDay
            // even if it also passed the DailyCoverage test.
            if (coverage is FuzzyDailyCoverage && GridType != GridType.OverlappedDay)
            {
                GridType = GridType.OverlappedDay;
            }

            SelectionSchedule tmp;
            // If no schedule has the id, the coverage is not stored but the control still
            // repaints; this happens when the grid type already matched and no schedules exist.
            m_availableSchedules.TryGetValue(id, out tmp);
            if (tmp != null)
            {
                tmp.Coverage = coverage;
            }
            InvalidateVisual();
        }

        #endregion

        #region Protected Methods

        protected override void OnRender(DrawingContext dc)
        {
            base.OnRender(dc);
            // Kept in a field so the Draw helpers can reach it; it is valid only during this call.
            m_drawingContext = dc;

            // snap the drawing on device pixels
            var halfPixel = 0.5;
            // Guidelines at half-pixel offsets around the region keep 1-pixel lines on device
            // pixels instead of blurring them across two.
            var guidelines = new GuidelineSet();
            guidelines.GuidelinesX.Add(0 + halfPixel);
            guidelines.GuidelinesX.Add(m_drawingRegion.ActualWidth + halfPixel);
            guidelines.GuidelinesY.Add(0 + halfPixel);
            guidelines.GuidelinesY.Add(m_drawingRegion.ActualHeight + halfPixel);
            m_drawingContext.PushGuidelineSet(guidelines);

            // Order matters: background first, then schedule colours and tracking highlight, then
            // grid lines and labels on top of the cells.
            DrawBack();
            DrawCells();
            DrawGrid();
            DrawTimeText();
            if (m_bShowDays)
            {
                DrawDaysText();
            }

            // shade the grid while the time expander is shown
            if (m_popup != null && m_popup.IsOpen)
            {
                m_drawingContext.DrawRectangle(ScheduleControlHelper.ColorShade, null,
                    new Rect(0, 0, m_drawingRegion.ActualWidth, m_drawingRegion.ActualHeight));
            }

            // Pops the guideline set pushed above, keeping the context's push and pop balanced for
            // this render.
            m_drawingContext.Pop();
        }

        protected virtual void DrawTimeText()
        {
            // Same as CellWidth: one column per hour, whatever HorizontalCellCount is.
            var cellWidth = (m_drawingRegion.ActualWidth - DaysWidth) / 24;

            var maxHour = m_is12HourFormat ? 12 : 24;
            var dpiScale = VisualTreeHelper.GetDpi(this);
            var pixelsPerDip = dpiScale.PixelsPerDip;

            for (var i = 0; i < 24; i++)
            {
                var hour = i;
                // Special handling of edge case on 12-hour format:
                // Set to 12 if midnight or midday
                if (maxHour == 12)
                {
                    // Example in 12-hour format: i = 0 and i = 12 both give 12, and i = 13 gives
                    // 1.
                    hour %= maxHour;
                    if (hour == 0)
                    {
                        hour = 12;
                    }
                }

                // Centred text anchored at the hour line's x coordinate, so each label sits
                // centred on its line; the y value centres it in the header row, raised 2 pixels.
                var formatedText = new FormattedText(hour.ToString(), CultureInfo.CurrentCulture, FlowDirection.LeftToRight,
                    ScheduleControlHelper.TypeFace, 11, ScheduleControlHelper.ColorText, null, pixelsPerDip)
                {
                    TextAlignment = TextAlignment.Center
                };
                formatedText.SetFontWeight(FontWeights.Normal);

                m_drawingContext.DrawText(formatedText, new Point(DaysWidth + i * cellWidth,
                    ((ScheduleControlHelper.CellHeight - formatedText.Height) / 2) - 2));
            }
        }

        /// <summary>
        /// Turns a column range, both ends in quarter-hour units, into a time range ending after
        /// the last visible column; in whole-hour display start 36 and end 40 give 09:00 to 11:00
        /// (40 + 4 = 44), and in quarter-hour display 09:00 to 10:15.
        /// </summary>
        protected virtual AtomicCoverage GetAtomicCoverage(int start, int end)
        {
            var startTime = GetTimeFromCellXPosition(start);
            var endTime = GetTimeFromCellXPosition(end + (int)GetVisibleCell(1));
            // An end that comes out equal to Time.MinValue is replaced by Time.MaxValue, so the
            // range does not close at the start of the day.
            if (endTime.Equals(Time.MinValue))
            {
                endTime = Time.MaxValue;
            }
            return new AtomicCoverage(startTime, endTime);
        }

        protected virtual FuzzyAtomicCoverage GetFuzzyAtomicCoverage(int startX, int startY, int endX, int endY)
        {
            var startTime = GetTimeFromCellXPosition(startX);
            var endTime = GetTimeFromCellXPosition(endX + (int)GetVisibleCell(1));

            // Same time conversion as GetAtomicCoverage, plus each end's row mapped to a day
            // offset: row 0 Previous, row 1 Next, row 2 Following, and any other row Next.
            var startOffset = CoverageDayOffset.Next;  // Default;
            switch (startY)
            {
                case 0:
                    startOffset = CoverageDayOffset.Previous;
                    break;
                case 1:
                    startOffset = CoverageDayOffset.Next;
                    break;
                case 2:
                    startOffset = CoverageDayOffset.Following;
                    break;
            }

            var endOffset = CoverageDayOffset.Next;
            switch (endY)
            {
                case 0:
                    endOffset = CoverageDayOffset.Previous;
                    break;
                case 1:
                    endOffset = CoverageDayOffset.Next;
                    break;
                case 2:
                    endOffset = CoverageDayOffset.Following;
                    break;
            }

            if (endTime.Equals(Time.MinValue))
            {
                endTime = Time.MaxValue;
            }
            return new FuzzyAtomicCoverage(startTime, startOffset, endTime, endOffset);
        }

        protected virtual WeekDays GetDays(int start, int end)
        {
            // Builds a WeekDays value for rows start to end by summing entries of the enum's value
            // list, where row i takes entry i + 1 and entry 0 is never used; rows 1 to 2 add
            // entries 2 and 3, and start greater than end gives 0.
            var daysEnum = Enum.GetValues(typeof(WeekDays));

            var val = 0;
            for (var i = 0; i < 7; i++)
            {
                if (i >= start && i <= end)
                {
                    val += (int)daysEnum.GetValue(i + 1);
                }
            }
            return (WeekDays)val;
        }

        protected virtual void UpdateHourDisplay(double width)
        {
            // take into account border (1px) from scheduleselection
            var cellWidth = (width - DaysWidth - 2) / 24;
            // Picks the resolution from one hour column's width after removing the day column and
            // 2 pixels of border: 30 or more gives quarter hours, 20 or more half hours, otherwise
            // whole hours; 602 pixels left gives 600 / 24 = 25, so half hours.
            if (cellWidth >= 30)
            {
                m_hourDisplay = HourDisplay.QuarterHour;
            }
            else if (cellWidth >= 20)
            {
                m_hourDisplay = HourDisplay.HalfHour;
            }
            else
            {
                m_hourDisplay = HourDisplay.Hour;
            }
            InvalidateVisual();
        }

        protected virtual void UpdateSize(double width)
        {
            // Pins the drawing region's minimum width to the control's new width; OnSizeChanged
            // calls this before UpdateHourDisplay.
            m_drawingRegion.MinWidth = width;
            InvalidateVisual();
        }

        #endregion

        #region Private Methods

        private void DrawBack()
        {
            // A read-only control gets its own background brush for the cell area.
            var backgroundBrush = IsReadOnly ? ScheduleControlHelper.ColorBackReadOnly : ScheduleControlHelper.ColorBack;
            // With days shown, the title colour fills the header row and the left day column and
            // the background fills the rest; without them only the header row and the body are
            // filled.
            if (m_bShowDays)
            {
                // If left spacing of back area is thicker than 1 pixel, regions may be blurry
                // Left bar
                m_drawingContext.DrawRectangle(ScheduleControlHelper.ColorTitleCell, null,
                    new Rect(0, ScheduleControlHelper.CellHeight, DaysWidth, m_drawingRegion.ActualHeight - ScheduleControlHelper.CellHeight));
                // Top bar
                m_drawingContext.DrawRectangle(ScheduleControlHelper.ColorTitleCell, null,
                    new Rect(0, 0, m_drawingRegion.ActualWidth, ScheduleControlHelper.CellHeight));
                // Fill space
                m_drawingContext.DrawRectangle(backgroundBrush, null,
                    new Rect(DaysWidth, ScheduleControlHelper.CellHeight, m_drawingRegion.ActualWidth - DaysWidth,
                        m_drawingRegion.ActualHeight - ScheduleControlHelper.CellHeight));
            }
            else
            {
                m_drawingContext.DrawRectangle(ScheduleControlHelper.ColorTitleCell, null,
                    new Rect(0, 0, m_drawingRegion.ActualWidth, ScheduleControlHelper.CellHeight));
                m_drawingContext.DrawRectangle(backgroundBrush, null,
                    new Rect(0, ScheduleControlHelper.CellHeight, m_drawingRegion.ActualWidth, m_drawingRegion.ActualHeight - ScheduleControlHelper.CellHeight));
            }
        }

        // h -1 = left cell list, d -1 = hour legend, 0 = offset cell list
        private void DrawCell(int h, int d)
        {
            // One quarter-hour cell; widened below for the coarser displays.
            var rcCell = GetCellRect(h, d);

            // gray out hours / minutes
            if (m_hourDisplay == HourDisplay.Hour)
            {
                // In whole-hour display only every fourth quarter cell is drawn, four cells wide,
                // and the other three return early; h = 36 paints 09:00 to 10:00 and h = 37 paints
                // nothing.
                if (h % 4 == 0)
                {
                    rcCell.Width *= 4;
                }
                else
                {
                    return;
                }
            }

            if (m_hourDisplay == HourDisplay.HalfHour)
            {
                // Half-hour display likewise draws only even cells, two wide.
                if (h % 2 == 0)
                {
                    rcCell.Width *= 2;
                }
                else
                {
                    return;
                }
            }

            // Header row and day column cells show only the tracking highlight, never schedule
            // colours.
            if (h == -1 || d == -1)
            {
                if (IsCellTracked(h, d))
                {
                    m_drawingContext.DrawRectangle(m_bTrackingLeftButton ? ScheduleControlHelper.ColorAdd : ScheduleControlHelper.ColorRemove, null, rcCell);
                }
                return;
            }

            foreach (var schedule in m_availableSchedules.Values)
            {
                // Each schedule covering the cell paints its colour over earlier ones; partly
                // covered cells are drawn through PartialBrush as an opacity mask.
                var overlap = GetCellOverlap(schedule.Coverage, h, d);
                var push = false;
                if (overlap == OverlapType.Partial)
                {
                    push = true;
                    m_drawingContext.PushOpacityMask(ScheduleControlHelper.PartialBrush);
                }

                if (overlap != OverlapType.None)
                {
                    m_drawingContext.DrawRectangle(schedule.Color, null, rcCell);
                    // Every push here is followed by a draw, because Partial is never None, so
                    // this pop balances it.
                    if (push)
                    {
                        m_drawingContext.Pop();
                    }
                }
            }

            // tracked cell
            if (IsCellTracked(h, d))
            {
                // The tracking highlight uses the add colour for left-button drags and the remove
                // colour otherwise, drawn over the schedule colours.
                m_drawingContext.DrawRectangle(m_bTrackingLeftButton ? ScheduleControlHelper.ColorAdd : ScheduleControlHelper.ColorRemove, null, rcCell);
            }
            // highlight current cell
            else if (m_tracking == TrackingMode.None)
            {
                // Hover marks show only outside a drag: a dot in the hovered cell, or a filled
                // cell down the column whose header is hovered.
                if (h == m_cellHover.X && d == m_cellHover.Y)
                {
                    var pt = new Point(rcCell.Left + rcCell.Width / 2, rcCell.Top + rcCell.Height / 2);
                    m_drawingContext.DrawEllipse(ScheduleControlHelper.ColorHover, null, pt, 2.0, 2.0);
                }
                else if (h == m_cellHover.X && -1.0 == m_cellHover.Y || -2.0 == m_cellHover.X && d == m_cellHover.Y)
                {
                    m_drawingContext.DrawRectangle(ScheduleControlHelper.ColorHover, null, rcCell);
                }
            }
        }

        private void DrawCells()
        {
            // Visits every quarter-hour cell from the header row d = -1 and, when days are shown,
            // from the day column h = -1; DrawCell skips the cells that coarser displays merge.
            var firstVerticalCell = m_bShowDays ? -1 : 0;
            for (var d = -1; d < LastDay; d++)
            {
                for (var h = firstVerticalCell; h < MaximumHorizontalCellCount; h++)
                {
                    DrawCell(h, d);
                }
            }
        }

        private void DrawDaysText()
        {
            // A single day has no row labels.
            if (GridType == GridType.SingleDay)
            {
                return;
            }

            var positionY = ScheduleControlHelper.CellHeight;
            // Row names come from the weekly or overlapped name list, indexed 0 to LastDay - 1.
            var daysName = ScheduleControlHelper.DaysNameWeekly;
            if (GridType == GridType.OverlappedDay)
            {
                daysName = ScheduleControlHelper.DaysNameOverlapped;
            }
            var dpiScale = VisualTreeHelper.GetDpi(this);
            var pixelsPerDip = dpiScale.PixelsPerDip;

            for (var i = 0; i < LastDay; i++)
            {
                var dayname = new FormattedText(daysName[i], CultureInfo.CurrentCulture, FlowDirection.LeftToRight,
                    ScheduleControlHelper.TypeFace, 11, ScheduleControlHelper.ColorText, null, pixelsPerDip)
                {
                    TextAlignment = TextAlignment.Center
                };
                dayname.SetFontWeight(FontWeights.Normal);

                // Centred in the day column and vertically in each row, starting just below the
                // header.
                m_drawingContext.DrawText(dayname, new Point(DaysWidth / 2, positionY + ((ScheduleControlHelper.CellHeight - dayname.Height) / 2)));
                positionY += ScheduleControlHelper.CellHeight;
            }
        }

        private void DrawGrid()
        {
            var cellWidth = CellWidth;
            // Truncated to whole pixels, like the x positions of the vertical lines below.
            var horizontalGridHeight = (int)m_drawingRegion.ActualHeight;

            var greyPen = new Pen(ScheduleControlHelper.ColorGrid, 1);
            var hourPen = new Pen(ScheduleControlHelper.ColorHour, 1);
            var halfhourPen = new Pen(ScheduleControlHelper.ColorHalfHour, 1);
            var quarterhourPen = new Pen(ScheduleControlHelper.ColorQuarterHour, 1);
            // grid by minutes
            if (m_hourDisplay == HourDisplay.Minute)
            {
                // Minute display draws HorizontalCellCount + 1 lines, every fifth in the hour
                // colour.
                for (var i = 0; i <= HorizontalCellCount; i++)
                {
                    var pen = halfhourPen;
                    if (i % 5 == 0)
                    {
                        pen = hourPen;
                    }

                    m_drawingContext.DrawLine(pen, new Point(DaysWidth + (int)(i * cellWidth), ScheduleControlHelper.CellHeight - 4), new Point(DaysWidth + (int)(i * cellWidth), horizontalGridHeight));
                }
            }
            // grid for hours
            else
            {
                // Hour lines start 4 pixels above the header's bottom edge, forming ticks under
                // the hour labels; x is truncated to whole pixels.
                for (var i = 0; i < 24; i++)
                {
                    m_drawingContext.DrawLine(hourPen, new Point(DaysWidth + (int)(i * cellWidth), ScheduleControlHelper.CellHeight - 4), new Point(DaysWidth + (int)(i * cellWidth), horizontalGridHeight));
                }

                // grid for half-hours
                if (m_hourDisplay != HourDisplay.Hour)
                {
                    // Half-hour lines sit midway between hour lines and start below the header.
                    for (var i = 0; i < 24; i++)
                    {
                        m_drawingContext.DrawLine(halfhourPen, new Point(DaysWidth + (int)(i * cellWidth) + (cellWidth * 0.5), ScheduleControlHelper.CellHeight), new Point(DaysWidth + (int)(i * cellWidth) + (cellWidth * 0.5), horizontalGridHeight));
                    }
                }

                // grid for quarter-hours
                if (m_hourDisplay == HourDisplay.QuarterHour)
                {
                    // Quarter lines at a quarter and three quarters of each hour.
                    for (var i = 0; i < 24; i++)
                    {
                        m_drawingContext.DrawLine(quarterhourPen, new Point(DaysWidth + (int)(i * cellWidth) + (cellWidth * 0.25), ScheduleControlHelper.CellHeight), new Point(DaysWidth + (int)(i * cellWidth) + (cellWidth * 0.25), horizontalGridHeight));
                        m_drawingContext.DrawLine(quarterhourPen, new Point(DaysWidth + (int)(i * cellWidth) + (cellWidth * 0.75), ScheduleControlHelper.CellHeight), new Point(DaysWidth + (int)(i * cellWidth) + (cellWidth * 0.75), horizontalGridHeight));
                    }
                }
            }

            // horizontal grid
            for (var index = 1; index <= LastDay + 1; index++)
            {
                m_drawingContext.DrawLine(greyPen, new Point(0, index * ScheduleControlHelper.CellHeight), new Point(m_drawingRegion.ActualWidth, index * ScheduleControlHelper.CellHeight));
            }
        }

        private Point GetCellFromPoint(Point pt)
        {
            var cell = new Point(0, 0);
            var rect = new Rect(0, 0, m_drawingRegion.ActualWidth, m_drawingRegion.ActualHeight);
            // X scales the distance past the day column to HorizontalCellCount columns; in
            // half-hour display with 720 pixels after the day column, a point 100 pixels past it
            // gives (int)(100 * 48 / 720) = 6. Callers then convert to quarter hours with
            // GetVisibleCell.
            cell.X = (int)((pt.X - DaysWidth) * (double)HorizontalCellCount / (rect.Width - DaysWidth));
            cell.Y = (int)(pt.Y / (double)ScheduleControlHelper.CellHeight) - 1;
            // Points in the day column or header row become -1; points past the right or bottom
            // edge are clamped to the last column and row.
            if (pt.X < DaysWidth)
            {
                cell.X = -1;
            }
            if (pt.Y < ScheduleControlHelper.CellHeight)
            {
                cell.Y = -1;
            }
            if (cell.X > (HorizontalCellCount - 1))
            {
                cell.X = (HorizontalCellCount - 1);
            }

            var maxDay = LastDay - 1;
            if (cell.Y > maxDay)
            {
                cell.Y = maxDay;
            }
            return cell;
        }

        private OverlapType GetCellOverlap(CoverageBase coverage, int positionX, int positionY)
        {
            // Tests one visible column starting at positionX against the schedule's coverage, with
            // the row as a weekday for weeks or as a day offset for overlapped grids; daily
            // coverage ignores the row, and a later matching cast overrides an earlier one.
            var overlap = OverlapType.None;
            var weeklyCoverage = (coverage as WeeklyCoverage);
            if (weeklyCoverage != null)
            {
                var atomicCoverage = GetAtomicCoverage(positionX, positionX);
                var day = GetDays(positionY, positionY);
                overlap = weeklyCoverage.Contains(atomicCoverage, day);
            }

            var dailyCoverage = (coverage as DailyCoverage);
            if (dailyCoverage != null)
            {
                var atomicCoverage = GetAtomicCoverage(positionX, positionX);
                overlap = dailyCoverage.Contains(atomicCoverage);
            }

            var fuzzyDailyCoverage = (coverage as FuzzyDailyCoverage);
            if (fuzzyDailyCoverage != null)
            {
                var fuzzyAtomicCoverage = GetFuzzyAtomicCoverage(positionX, positionY, positionX, positionY);
                overlap = fuzzyDailyCoverage.Contains(fuzzyAtomicCoverage);
            }
            return overlap;
        }

        private Rect GetCellRect(int h, int d)
        {
            // One quarter-hour cell, or the header corner or a day label cell when h is -1; row d
            // lies below the header, so d = -1 is the header row.
            var rect = new Rect(0, 0, m_drawingRegion.ActualWidth, m_drawingRegion.ActualHeight);

            // header left cell
            if (h == -1 && d == -1)
            {
                return new Rect(rect.X, rect.Y, DaysWidth, ScheduleControlHelper.CellHeight);
            }

            // left day cell
            if (h == -1)
            {
                return new Rect(rect.X, rect.Y + (d + 1) * ScheduleControlHelper.CellHeight, DaysWidth, ScheduleControlHelper.CellHeight);
            }

            // visible cell
            var sizeCell = (rect.Width - DaysWidth) / MaximumHorizontalCellCount;
            return new Rect(rect.X + DaysWidth + h * sizeCell, rect.Y + (d + 1) * ScheduleControlHelper.CellHeight, sizeCell, ScheduleControlHelper.CellHeight);
        }

        private string GetDayName(int positionY)
        {
            if (GridType == GridType.SingleDay || positionY < 0)
            {
                return String.Empty;
            }

            var days = ScheduleControlHelper.DaysNameWeekly;
            if (GridType == GridType.OverlappedDay)
            {
                days = ScheduleControlHelper.DaysNameOverlapped;
            }
            return days[positionY];
        }

        protected virtual Time GetTimeFromCellXPosition(int positionX)
        {
            // Converts a quarter-hour index to a time, 4 cells per hour at 15 minutes each; 37
            // gives 9:15 and 95 gives 23:45.
            var time = new Time();
            time.Hour = positionX / 4;
            time.Minute = positionX % 4 * 15;
            return time;
        }

        private double GetVisibleCell(double h)
        {
            // corrected from a function of how many cells in the view
            if (m_hourDisplay == HourDisplay.Hour)
            {
                return h * 4;
            }

            if (m_hourDisplay == HourDisplay.HalfHour)
            {
                return h * 2;
            }

            return h;
        }

        private Rect GetVisibleCellRect(double h, double d)
        {
            // Like GetCellRect, but h is snapped down to the start of its visible column and the
            // rect spans that whole column; in whole-hour display h = 38 becomes 36, four quarter
            // cells wide.
            var rect = new Rect(0, 0, m_drawingRegion.ActualWidth, m_drawingRegion.ActualHeight);

            // header left cell
            if (h == -1 && d == -1)
            {
                return new Rect(rect.X, rect.Y, DaysWidth, ScheduleControlHelper.CellHeight);
            }

            // left day cell
            if (h == -1)
            {
                return new Rect(rect.X, rect.Y + (d + 1) * ScheduleControlHelper.CellHeight, DaysWidth, ScheduleControlHelper.CellHeight);
            }

            var sizeCell = (rect.Width - DaysWidth) / MaximumHorizontalCellCount;
            // Integer quotient: 96 / 24 = 4, 96 / 48 = 2 or 96 / 96 = 1 quarter cells per visible
            // column.
            var sizeVisibleCell = MaximumHorizontalCellCount / HorizontalCellCount;
            // corrected from a function of how many cells in the view
            if (m_hourDisplay == HourDisplay.Hour)
            {
                h -= h % 4;
            }
            else if (m_hourDisplay == HourDisplay.HalfHour)
            {
                h -= h % 2;
            }

            // visible cell
            return new Rect(rect.X + DaysWidth + h * sizeCell, rect.Y + (d + 1) * ScheduleControlHelper.CellHeight, sizeCell * sizeVisibleCell, ScheduleControlHelper.CellHeight);
        }

        private bool IsCellTracked(int h, int d)
        {
            // A read-only control never shows a tracking highlight.
            if (m_tracking == TrackingMode.None || IsReadOnly)
            {
                return false;
            }

            // All selects every cell, Days the rows between start and current, Hours the columns
            // between them, and Cell the rectangle they span.
            switch (m_tracking)
            {
                case TrackingMode.All:
                    return true;

                case TrackingMode.Days:
                    return d >= Math.Min(m_cellStartTrack.Y, m_cellTracking.Y) && d <= Math.Max(m_cellStartTrack.Y, m_cellTracking.Y);

                case TrackingMode.Hours:
                    return h >= Math.Min(m_cellStartTrack.X, m_cellTracking.X) && h <= Math.Max(m_cellStartTrack.X, m_cellTracking.X);

                case TrackingMode.Cell:
                    // Overlapped days form one timeline, so a drag across rows covers the earlier
                    // cell to the end of its row, every row between, and the later row up to the
                    // later cell; start (80, 0) and current (8, 1) cover row 0 from 80 and row 1
                    // up to 8.
                    if (GridType == GridType.OverlappedDay)
                    {
                        if (m_cellStartTrack.Y == m_cellTracking.Y)
                        {
                            return d == m_cellTracking.Y && h >= Math.Min(m_cellStartTrack.X, m_cellTracking.X) && h <= Math.Max(m_cellStartTrack.X, m_cellTracking.X);
                        }

                        if (m_cellStartTrack.Y < m_cellTracking.Y)
                        {
                            return (d == m_cellStartTrack.Y && h >= m_cellStartTrack.X) ||
                           (d > m_cellStartTrack.Y && d < m_cellTracking.Y) ||
                           (d == m_cellTracking.Y && h <= m_cellTracking.X);
                        }

                        // Same with the roles swapped for a drag that went upward.
                        return (d == m_cellTracking.Y && h >= m_cellTracking.X) ||
                           (d > m_cellTracking.Y && d < m_cellStartTrack.Y) ||
                           (d == m_cellStartTrack.Y && h <= m_cellStartTrack.X);
                    }

                    return d >= Math.Min(m_cellStartTrack.Y, m_cellTracking.Y) && d <= Math.Max(m_cellStartTrack.Y, m_cellTracking.Y)
                    && h >= Math.Min(m_cellStartTrack.X, m_cellTracking.X) && h <= Math.Max(m_cellStartTrack.X, m_cellTracking.X);

                default:
                    return false;
            }
        }

        private bool IsMouseOverDrawingRegion(Point pt)
        {
            // Compares a point taken relative to this control with the drawing region's size,
            // edges included.
            return pt.X >= 0 && pt.X <= m_drawingRegion.ActualWidth && pt.Y >= 0 && pt.Y <= m_drawingRegion.ActualHeight;
        }

        private void OnButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Stopping first makes the long-press delay count from this press.
            m_expandTimer.Stop();
            // Presses are ignored while the expander is open or when no schedule is selected.
            if (m_isPopupOpen || m_selectedSchedule == null)
            {
                return;
            }

            var pt = Mouse.GetPosition(this);
            if (!IsMouseOverDrawingRegion(pt))
            {
                return;
            }

            // Any press without the left button pressed counts as a removing drag.
            var leftButton = e.LeftButton == MouseButtonState.Pressed;
            var tracking = UpdateTrackingMode(pt);
            var cell = GetCellFromPoint(pt);

            m_tracking = tracking;
            m_bTrackingLeftButton = leftButton;
            m_cellStartTrack = cell;
            // The start X is scaled to quarter-hour units; a press in the day column gives -1, or
            // -4 and -2 in the coarser displays, which OnButtonUp clamps to 0.
            m_cellStartTrack.X = GetVisibleCell(m_cellStartTrack.X);
            m_cellTracking = m_cellStartTrack;

            // Capture keeps move and release events coming here even when the pointer leaves the
            // control during the drag.
            CaptureMouse();
            InvalidateVisual();
            m_expandTimer.Start();
            e.Handled = true;
        }

        private void OnButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (m_tracking == TrackingMode.None || m_selectedSchedule == null)
            {
                return;
            }

            // A read-only control still ends the drag below but changes no coverage.
            if (!IsReadOnly)
            {
                // Normalises the drag to its top-left and bottom-right cells, so it can run in any
                // direction.
                var cellStart = new Point(Math.Min(m_cellStartTrack.X, m_cellTracking.X), Math.Min(m_cellStartTrack.Y, m_cellTracking.Y));
                var cellEnd = new Point(Math.Max(m_cellStartTrack.X, m_cellTracking.X), Math.Max(m_cellStartTrack.Y, m_cellTracking.Y));

                // overlapped days form a continuous time line, keep the tracking order
                if (GridType == GridType.OverlappedDay)
                {
                    // Here start is the earlier cell in time: a lower row, or the same row and a
                    // column no greater.
                    if (m_cellStartTrack.Y < m_cellTracking.Y || (m_cellStartTrack.Y.Equals(m_cellTracking.Y) && m_cellStartTrack.X <= m_cellTracking.X))
                    {
                        cellStart = new Point(m_cellStartTrack.X, m_cellStartTrack.Y);
                        cellEnd = new Point(m_cellTracking.X, m_cellTracking.Y);
                    }
                    else
                    {
                        cellStart = new Point(m_cellTracking.X, m_cellTracking.Y);
                        cellEnd = new Point(m_cellStartTrack.X, m_cellStartTrack.Y);
                    }
                }

                // Negative coordinates from the header row or day column are clamped to the first
                // column or row.
                if (cellStart.X <= -1)
                {
                    cellStart.X = 0;
                }
                if (cellStart.Y <= -1)
                {
                    cellStart.Y = 0;
                }
                if (cellEnd.X <= -1)
                {
                    cellEnd.X = 0;
                }
                if (cellEnd.Y <= -1)
                {
                    cellEnd.Y = 0;
                }

                // Header drags widen the range: the corner selects every cell, a day label whole
                // rows, and an hour label whole columns across every row.
                switch (m_tracking)
                {
                    case TrackingMode.All:
                        cellStart = new Point(0, 0);
                        // For a week this gives cells (0, 0) to (95, 6).
                        cellEnd = new Point(MaximumHorizontalCellCount - 1, LastDay - 1);
                        break;
                    case TrackingMode.Days:
                        cellStart.X = 0;
                        cellEnd.X = MaximumHorizontalCellCount - 1;
                        break;
                    case TrackingMode.Hours:
                        cellStart.Y = 0;
                        cellEnd.Y = LastDay - 1;
                        break;
                }

                // An hour drag on overlapped days is applied row by row, because one fuzzy range
                // from row 0 to row 2 would cover all the time in between, not just the chosen
                // hours.
                if (m_tracking == TrackingMode.Hours && GridType == GridType.OverlappedDay)
                {
                    for (var day = cellStart.Y; day <= cellEnd.Y; day++)
                    {
                        UpdateCoverage(new Point(cellStart.X, day), new Point(cellEnd.X, day));
                    }
                }
                else
                {
                    // cellEnd.X is the first quarter cell of the last visible column;
                    // GetAtomicCoverage adds one visible column to reach its end.
                    UpdateCoverage(cellStart, cellEnd);
                }

                if (ScheduleChanged != null)
                {
                    ScheduleChanged(this, null);
                }
            }

            // Drag state is reset and capture released whether or not coverage changed.
            m_tracking = TrackingMode.None;
            m_cellStartTrack = new Point(-1, -1);
            m_cellTracking = new Point(-1, -1);
            ReleaseMouseCapture();
            InvalidateVisual();
            e.Handled = true;
        }

        private void OnGridTypeChanged()
        {
            // DaysWidth depends on the grid type, so its cache is cleared.
            m_daysWidth = null;
            if (m_availableSchedules.Count == 0)
            {
                // An empty control gets a placeholder schedule under DefaultScheduleId, so drags
                // and SetCoverage(coverage) have a target; the flag lets AddSelectionSchedule
                // replace it later.
                AddSelectionSchedule(DefaultScheduleId, string.Empty, ScheduleControlHelper.ColorSelection);
                m_isDefaultSchedule = true;
            }
            UpdateGrid();
        }

        private void OnMouseLeave(object sender, MouseEventArgs e)
        {
            // Clears the hover mark and the pointed time; an active drag is not ended here.
            m_cellHover = new Point(-1, -1);
            PointedTimeDisplayed = false;
            InvalidateVisual();
            e.Handled = true;
        }

        private void OnMouseMove(object sender, MouseEventArgs e)
        {
            var pt = e.GetPosition(this);
            var cell = GetCellFromPoint(pt);
            // Scaled to quarter-hour units so it compares directly with m_cellStartTrack and
            // m_cellHover.
            cell.X = GetVisibleCell(cell.X);

            // During a drag the current cell is followed even outside the region, since the mouse
            // is captured and GetCellFromPoint clamps it.
            if (m_tracking != TrackingMode.None)
            {
                // Repaints only when the cell changes, not on every pixel of movement.
                if (m_cellTracking != cell)
                {
                    m_cellTracking = cell;
                    InvalidateVisual();
                    UpdatePointedTime(cell);
                }
            }
            else if (!IsMouseOverDrawingRegion(pt))
            {
                m_cellHover = new Point(-1, -1);
                InvalidateVisual();
                PointedTimeDisplayed = false;
            }
            else if (m_cellHover != cell)
            {
                // The hover mark does not move while the expander popup is open.
                if (m_popup == null || !m_popup.IsOpen)
                {
                    m_cellHover = cell;
                    InvalidateVisual();
                    UpdatePointedTime(cell);
                }
            }

            e.Handled = true;
        }

        private void OnPopupClosed(object sender, EventArgs e)
        {
            m_isPopupOpen = false;
            if (m_timeExpander != null)
            {
                // Unhooks the expander so a closed popup relays no more changes; each popup gets a
                // new expander.
                m_timeExpander.CoverageModified -= OnCoverageModified;
                m_timeExpander = null;
            }
            // Repaints to remove the shade drawn while the popup was open.
            InvalidateVisual();
        }

        private void OnSelectedScheduleChanged(object sender, EventArgs e)
        {
            var toggle = sender as ToggleButton;
            if (toggle != null)
            {
                // The toggle's Tag holds the schedule id as a byte; the lookup writes straight
                // into m_selectedSchedule, leaving it null if the id is unknown.
                m_availableSchedules.TryGetValue((byte)toggle.Tag, out m_selectedSchedule);
                // Only the schedule with that id is marked selected; all others are cleared.
                foreach (var schedule in m_availableSchedules.Values)
                {
                    schedule.IsSelected = schedule.Id == (byte)toggle.Tag;
                }
            }
        }

        private void OnSizeChanged(object sender, SizeChangedEventArgs e)
        {
            var width = e.NewSize.Width;
            // Pins the region width, then re-picks the column resolution from the same new width.
            UpdateSize(width);
            UpdateHourDisplay(width);
        }

        private void OnTimerExpandTick(object sender, EventArgs e)
        {
            // Stopping here makes each press produce at most one tick.
            m_expandTimer.Stop();
            // Only left-button presses open the expander, and not in minute display.
            if (m_bTrackingLeftButton && m_hourDisplay != HourDisplay.Minute)
            {
                var pt = Mouse.GetPosition(this);
                if (IsMouseOverDrawingRegion(pt))
                {
                    var cell = GetCellFromPoint(pt);
                    // Presses on the header row or day column never open it.
                    if (cell.X > -1 && cell.Y > -1)
                    {
                        cell.X = GetVisibleCell(cell.X);

                        // the button was held on the same cell: show the expanded time
                        if (cell == m_cellStartTrack)
                        {
                            ShowTimeExpander(cell);
                        }
                    }
                }
            }
        }

        private void ShowTimeExpander(Point cell)
        {
            m_popup = new BubblePopup();
            m_popup.DesiredPosition = BubblePosition.BottomCenter;
            m_popup.Highlight = ScheduleControlHelper.ColorTitleCell;

            m_timeExpander = new TimeExpander();
            // The expander starts at the pressed row and the time of its quarter-hour cell, with
            // the selected schedule and all schedules.
            m_timeExpander.InitializeGrid(m_hourDisplay, (int)cell.Y, GetTimeFromCellXPosition((int)cell.X), m_selectedSchedule, m_availableSchedules);
            m_timeExpander.IsReadOnly = IsReadOnly;
            m_timeExpander.CoverageModified += OnCoverageModified;
            // The drag is dropped and capture released so the popup gets the mouse; the following
            // release finds TrackingMode.None and changes nothing.
            m_tracking = TrackingMode.None;
            ReleaseMouseCapture();

            var expander = new Border();
            expander.Child = m_timeExpander;
            expander.Margin = new Thickness(20, 16, 20, 8);
            expander.BorderBrush = Brushes.Black;
            expander.BorderThickness = new Thickness(0);

            var grid = new Grid();
            grid.Children.Add(expander);
            m_popup.BubbleContent = grid;

            m_popup.Placement = PlacementMode.Relative;
            m_popup.PlacementTarget = m_drawingRegion;
            // With StaysOpen false, a click outside closes the popup, which raises Closed and runs
            // OnPopupClosed.
            m_popup.StaysOpen = false;
            m_popup.IsOpen = true;
            m_popup.Closed += OnPopupClosed;
            // Blocks new presses until OnPopupClosed clears it.
            m_isPopupOpen = true;

            // Offsets are relative to the drawing region: the bubble is centred horizontally on
            // the visible column and placed at the cell's vertical middle.
            var rc = GetVisibleCellRect(cell.X, cell.Y);
            m_popup.HorizontalOffset = rc.Left + rc.Width / 2 - expander.ActualWidth / 2 - expander.Margin.Left - 6;
            m_popup.VerticalOffset = rc.Top + rc.Height / 2;
        }

        private void UpdateCoverage(Point cellStart, Point cellEnd)
        {
            // Week and single-day grids use this plain time range, applied to the weekdays of the
            // rows; overlapped grids use the fuzzy range that also carries each end's row.
            var atomicCoverage = GetAtomicCoverage((int)cellStart.X, (int)cellEnd.X);

            var fuzzyAtomicCoverageAdd = GetFuzzyAtomicCoverage((int)cellStart.X, (int)cellStart.Y, (int)cellEnd.X, (int)cellEnd.Y);
            // Removal uses the Clone result, with its midnight boundaries rewritten below, while
            // addition uses the range as computed.
            var fuzzyAtomicCoverageRemove = fuzzyAtomicCoverageAdd.Clone() as FuzzyAtomicCoverage;

            // Replace 23:59:59 by 00:00:00 in FuzzyAtomicCoverage from the grid with an offset set to next
            // In the offset, the timespan of the coverage is longer and having a day extra would make it longer than 24 hours.
            // Changing @ or to @@ or vice versa would break the whole coverage.

            if (fuzzyAtomicCoverageRemove.EndTime.Equals(Time.MaxValue))
            {
                // For example, an end of 23:59:59 on the previous day becomes 00:00:00 on the next
                // day.
                if (fuzzyAtomicCoverageRemove.EndOffset == CoverageDayOffset.Previous)
                {
                    fuzzyAtomicCoverageRemove.EndTime = Time.MinValue;
                    fuzzyAtomicCoverageRemove.EndOffset = CoverageDayOffset.Next;
                }
                else if (fuzzyAtomicCoverageRemove.EndOffset == CoverageDayOffset.Next)
                {
                    fuzzyAtomicCoverageRemove.EndTime = Time.MinValue;
                    fuzzyAtomicCoverageRemove.EndOffset = CoverageDayOffset.Following;
                }
            }

            // Replace 00:00:00 by 23:59:59 in FuzzyAtomicCoverage from the grid with an offset set to previous

            if (fuzzyAtomicCoverageRemove.StartTime.Equals(Time.MinValue))
            {
                // For example, a start of 00:00:00 on the next day becomes 23:59:59 on the
                // previous day.
                if (fuzzyAtomicCoverageRemove.StartOffset == CoverageDayOffset.Next)
                {
                    fuzzyAtomicCoverageRemove.StartTime = Time.MaxValue;
                    fuzzyAtomicCoverageRemove.StartOffset = CoverageDayOffset.Previous;
                }
                else if (fuzzyAtomicCoverageRemove.StartOffset == CoverageDayOffset.Following)
                {
                    fuzzyAtomicCoverageRemove.StartTime = Time.MaxValue;
                    fuzzyAtomicCoverageRemove.StartOffset = CoverageDayOffset.Next;
                }
            }

            // A left-button drag adds the range to the selected schedule and removes it from every
            // other schedule; any other button removes it from all of them.
            foreach (var schedule in m_availableSchedules)
            {
                var weeklyCoverage = (schedule.Value.Coverage as WeeklyCoverage);
                if (weeklyCoverage != null)
                {

                    if (m_bTrackingLeftButton && (schedule.Key == m_selectedSchedule.Id))
                    {
                        weeklyCoverage.AddCoverage(atomicCoverage, GetDays((int)cellStart.Y, (int)cellEnd.Y));
                    }
                    else
                    {
                        weeklyCoverage.RemoveCoverage(atomicCoverage, GetDays((int)cellStart.Y, (int)cellEnd.Y));
                    }
                }

                var dayCoverage = (schedule.Value.Coverage as DailyCoverage);
                if (dayCoverage != null)
                {
                    if (m_bTrackingLeftButton && (schedule.Key == m_selectedSchedule.Id))
                    {
                        dayCoverage.AddCoverage(atomicCoverage);
                    }
                    else
                    {
                        dayCoverage.RemoveCoverage(atomicCoverage);
                    }
                }

                var fuzzyCoverage = (schedule.Value.Coverage as FuzzyDailyCoverage);
                if (fuzzyCoverage != null)
                {
                    if (m_bTrackingLeftButton && (schedule.Key == m_selectedSchedule.Id))
                    {
                        fuzzyCoverage.AddCoverage(fuzzyAtomicCoverageAdd);
                    }
                    else
                    {
                        fuzzyCoverage.RemoveCoverage(fuzzyAtomicCoverageRemove);
                    }
                }
            }

            // Raised once per call, so an overlapped hour drag raises it once per row.
            OnCoverageModified();
        }

        private void UpdateGrid()
        {
            // Any other grid type leaves zero rows.
            var dayCount = 0;
            switch (GridType)
            {
                case GridType.Week:
                    dayCount = 7; // Week
                    break;
                case GridType.OverlappedDay:
                    dayCount = 3; // Previous + today + following
                    break;
                case GridType.SingleDay:
                    dayCount = 1; // Day
                    break;
            }

            LastDay = dayCount;
            // Room for the header row plus each day row, less one pixel; a week needs 8 cell
            // heights minus 1.
            m_drawingRegion.MinHeight = ((LastDay + 1) * ScheduleControlHelper.CellHeight) - 1;
        }

        private void UpdatePointedTime(Point cell)
        {
            // Only real columns report a time; the day column, at -1 or its scaled value, hides
            // it.
            if ((int)cell.X > -1)
            {
                var time = GetTimeFromCellXPosition((int)cell.X).ToDateTime();
                time = time.AddYears(1);
                PointedTime = time.ToUniversalTime();
                PointedTimeDisplayed = true;

                var rect = GetVisibleCellRect(cell.X, cell.Y);
                // A column centred at 400 in a region 700 wide gives 400 - 350 = 50.
                PointedCenterOffset = rect.Left + rect.Width / 2 - m_drawingRegion.ActualWidth / 2;
                return;
            }

            PointedTimeDisplayed = false;
        }

        private TrackingMode UpdateTrackingMode(Point pt)
        {
            var tracking = TrackingMode.None;
            // The pressed area picks the mode: header corner All, day column Days, header row
            // Hours, body Cell.
            if (pt.X < DaysWidth && pt.Y < ScheduleControlHelper.CellHeight)
            {
                tracking = TrackingMode.All;
            }
            else if (pt.X < DaysWidth)
            {
                tracking = TrackingMode.Days;
            }
            else if (pt.Y < ScheduleControlHelper.CellHeight)
            {
                tracking = TrackingMode.Hours;
            }
            else
            {
                tracking = TrackingMode.Cell;
            }
            return tracking;
        }

        #endregion
    }
}
