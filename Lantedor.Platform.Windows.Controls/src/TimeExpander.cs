using System;
using System.Windows;
using System.Windows.Media;
using Lantedor.Sentinel.Common.Config;
using Lantedor.Sentinel.Common.XmlBusinessObjects.Coverage;
using Lantedor.Sentinel.Resources;
using Lantedor.Windows.Controls;

namespace Lantedor.Platform.Windows.Controls
{
    /// <summary>
    /// Represent a <see cref="ScheduleControl"/> to select minute.
    /// </summary>
    public class TimeExpander : ScheduleControl
    {
        #region Constants

        /// <summary>
        /// Minimum width of one minute cell, so an hour grid is at least 12 * 60 = 720 wide.
        /// </summary>
        private const int MinimumCellWidth = 12;

        #endregion Constants

        #region Fields

        private int m_day;
        private int m_minutesCount;
        private Time m_start;

        #endregion Fields

        #region Properties

        /// <summary>
        /// Gets the width of a day cell
        /// </summary>
        protected override double CellWidth
        {
            get
            {
                // The width left after the days column is split evenly across the minutes, e.g.
                // 800 wide with an 80-wide days column and 60 minutes gives 12 per cell.
                return (m_drawingRegion.ActualWidth - DaysWidth) / m_minutesCount;
            }
        }

        /// <summary>
        /// Gets the number of time cell to draw
        /// </summary>
        protected override int HorizontalCellCount
        {
            get
            {
                return m_minutesCount;
            }
        }

        /// <summary>
        /// Gets the maximum number of cells that this control can display
        /// </summary>
        protected override int MaximumHorizontalCellCount
        {
            get
            {
                return m_minutesCount;
            }
        }

        #endregion Properties

        #region Constructors

        /// <summary>
        /// Constructs a TimeExpander object.
        /// </summary>
        public TimeExpander()
        {
            m_bShowDays = false;
            GridType = GridType.SingleDay;
            // Room for two rows of CellHeight plus one, which is 41 with CellHeight 20.
            m_drawingRegion.MinHeight = (ScheduleControlHelper.CellHeight * 2) + 1;
            m_lblClickInfo.Visibility = System.Windows.Visibility.Collapsed;
        }

        #endregion Constructors

        #region Public Methods

        /// <summary>
        /// Initialize the minute grid for a day
        /// </summary>
        /// <param name="hd">Hour display</param>
        /// <param name="day">Selected day</param>
        /// <param name="start">Starting time</param>
        /// <param name="selectedSchedule">Selected schedule</param>
        /// <param name="availableSchedules">Dictionary of all availables schedules</param>
        public void InitializeGrid(HourDisplay hd, int day, Time start, SelectionSchedule selectedSchedule, ObservableDictionary<byte, SelectionSchedule> availableSchedules)
        {
            m_day = day;
            m_start = start;
            m_selectedSchedule = selectedSchedule;
            // The grid works on its own dictionary of clones, so selecting here does not change
            // IsSelected on the caller's schedules.
            m_availableSchedules = new ObservableDictionary<byte, SelectionSchedule>();

            foreach (SelectionSchedule schedule in availableSchedules.Values)
            {
                var s = schedule.Clone();
                // selectedSchedule must not be null. Clones start unselected, so only the one
                // matching its Id ends up selected.
                if (s.Id == selectedSchedule.Id)
                {
                    s.IsSelected = true;
                }

                m_availableSchedules.Add(schedule.Id, s);
            }

            m_scheduleSelection.ItemsSource = m_availableSchedules;
            // The schedule picker appears only when there is more than one schedule to choose
            // from.
            m_scheduleSelection.Visibility = m_availableSchedules.Count > 1 ? Visibility.Visible : Visibility.Collapsed;

            // An HourDisplay value not listed here leaves m_minutesCount as it was, which is 0
            // before the first call.
            switch (hd)
            {
                case HourDisplay.Hour:
                    m_minutesCount = 60;
                    break;

                case HourDisplay.HalfHour:
                    m_minutesCount = 30;
                    break;

                case HourDisplay.QuarterHour:
                    m_minutesCount = 15;
                    break;
            }

            // For example, QuarterHour gives 12 * 15 = 180 as the minimum width.
            MinWidth = MinimumCellWidth * m_minutesCount;
            m_drawingRegion.MinWidth = MinimumCellWidth * m_minutesCount;

            InvalidateVisual();
        }

        #endregion Public Methods

        #region Protected Methods

        /// <summary>
        /// Draws the text in the hour 
        /// </summary>
        protected override void DrawTimeText()
        {
            DpiScale dpiInfo = VisualTreeHelper.GetDpi(this);
            double pixelsPerDip = dpiInfo.PixelsPerDip;
            float cellWidth = (float)(m_drawingRegion.ActualWidth - DaysWidth) / m_minutesCount;

            // Labels go every 5 minutes, including the right edge, and show the minute offset from
            // m_start. A start minute of 30 with 15 cells gives 30, 35, 40 and 45.
            for (int i = 0; i <= m_minutesCount; i += 5)
            {
                var text = new FormattedText((i + m_start.Minute).ToString(), System.Globalization.CultureInfo.CurrentCulture, FlowDirection.LeftToRight, ScheduleControlHelper.TypeFace, 11, ScheduleControlHelper.ColorText, null, pixelsPerDip);
                text.SetFontWeight(FontWeights.Normal);
                text.TextAlignment = TextAlignment.Center;

                // The text is centred vertically in the top row and raised by 2.
                m_drawingContext.DrawText(text, new Point(DaysWidth + (i * cellWidth), (ScheduleControlHelper.CellHeight - text.Height) / 2d - 2d));
            }
        }

        /// <summary>
        /// Gets the AtomicCoverage for a cell
        /// </summary>
        /// <param name="start">Start index</param>
        /// <param name="end">End index</param>
        /// <returns>The AtomicCoverage</returns>
        protected override AtomicCoverage GetAtomicCoverage(int start, int end)
        {
            Time from = new Time(m_start.ToTimeSpan().Add(new TimeSpan(0, start, 0)));
            // end is the inclusive last cell, so one minute is added. Cells 0..14 from 14:45 give
            // 14:45 to 15:00.
            Time to = new Time(m_start.ToTimeSpan().Add(new TimeSpan(0, end + 1, 0)));

            // An end that lands on Time.MinValue means the range reaches the end of the day. It
            // becomes Time.MaxValue so the range does not end before it starts.
            if (to.Equals(Time.MinValue))
            {
                to = Time.MaxValue;
            }

            return new AtomicCoverage(from, to);
        }

        /// <summary>
        /// Gets the FuzzyAtomicCoverage for a cell
        /// </summary>
        /// <param name="startX">Start index on X</param>
        /// <param name="startY">Start index on Y</param>
        /// <param name="endX">End index on X</param>
        /// <param name="endY">End index on Y</param>
        /// <returns>The FuzzyAtomicCoverage</returns>
        protected override FuzzyAtomicCoverage GetFuzzyAtomicCoverage(int startX, int startY, int endX, int endY)
        {
            Time from = new Time(m_start.ToTimeSpan().Add(new TimeSpan(0, startX, 0)));
            Time to = new Time(m_start.ToTimeSpan().Add(new TimeSpan(0, endX + 1, 0)));

            Lantedor.Sentinel.Common.XmlBusinessObjects.Coverage.CoverageDayOffset from_offset = Lantedor.Sentinel.Common.XmlBusinessObjects.Coverage.CoverageDayOffset.Current;

            // m_day 0, 1 and 2 map to the previous, current and next day. Any other value keeps
            // Current. The same offset applies to both ends.
            switch (m_day)
            {
                case 0:
                    from_offset = Lantedor.Sentinel.Common.XmlBusinessObjects.Coverage.CoverageDayOffset.Previous;
                    break;

                case 1:
                    from_offset = Lantedor.Sentinel.Common.XmlBusinessObjects.Coverage.CoverageDayOffset.Current;
                    break;

                case 2:
                    from_offset = Lantedor.Sentinel.Common.XmlBusinessObjects.Coverage.CoverageDayOffset.Next;
                    break;
            }

            if (to.Equals(Time.MinValue))
            {
                to = Time.MaxValue;
            }

            return new FuzzyAtomicCoverage(from, from_offset, to, from_offset);
        }

        /// <summary>
        /// Gets the WeekDays of the day column
        /// </summary>
        /// <param name="start">Start index</param>
        /// <param name="end">End index</param>
        /// <returns>The days which the cell was over</returns>
        protected override WeekDays GetDays(int start, int end)
        {
            Array values = Enum.GetValues(typeof(WeekDays));
            // Enum.GetValues returns values sorted by their numeric value. Adding 1 skips the
            // first one, so m_day 0 maps to the second WeekDays value.
            return (WeekDays)values.GetValue(m_day + 1);
        }

        /// <summary>
        /// Gets the time from the position in the grid
        /// </summary>
        /// <param name="positionX">Position in pixel</param>
        /// <returns>The time</returns>
        protected override Time GetTimeFromCellXPosition(int positionX)
        {
            // The position is used as a minute offset from m_start, e.g. 10 gives m_start plus 10
            // minutes.
            return new Time(m_start.ToTimeSpan().Add(new TimeSpan(0, positionX, 0)));
        }

        /// <summary>
        /// Sets the hour display such as minute only is visible
        /// </summary>
        /// <param name="width">Width of the visual</param>
        protected override void UpdateHourDisplay(double width)
        {
            // The width is ignored, because this grid always shows single minutes.
            m_hourDisplay = HourDisplay.Minute;
            InvalidateVisual();
        }

        /// <summary>
        /// Sets the size of the visual
        /// </summary>
        /// <param name="width">Width of the visual</param>
        protected override void UpdateSize(double width)
        {
        }

        #endregion Protected Methods
    }
}
