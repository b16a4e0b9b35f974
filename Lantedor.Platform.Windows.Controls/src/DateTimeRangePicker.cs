/*
 * A WPF user control for picking a date/time range in one of several modes: absolute (a start and
 * an end, each optional and each with or without a time of day), relative to the past (Quanta ×
 * TimeUnit before now), relative to the future (only when a configuration flag allows it), or
 * none. All state lives in dependency properties. Most change callbacks funnel into
 * OnPropertiesChanged, which recomputes IsWithinRange through ValidateDateDifference, settles
 * IsValid and then raises PropertyChanged, but only once the control is loaded. Set and close
 * clicks on the four date/time sub-controls go through UpdateFromDate, UpdateFromTime,
 * UpdateToDate and UpdateToTime. These stash removed dates and times in private fields so they can
 * be restored later. GetDateTimeRange turns the current state into a DataRange, and Reset and
 * SetupInitialFromTo put the defaults back.
 */
using Lantedor.Configuration;
using Lantedor.Platform.Windows.Controls.Filters;
using Lantedor.Synergis.Configuration.Settings.Sections;
using Lantedor.TimeZone;
using Lantedor.Utils;
using Lantedor.Sentinel.Windows.Data.DataRanges;
using Lantedor.Windows.Controls;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace Lantedor.Platform.Windows.Controls
{
    public partial class DateTimeRangePicker : UserControl, IDisposable
    {
        /// <summary>
        /// Read by Reset: when true, Reset switches the range type to None; otherwise it switches
        /// it to Relative.
        /// </summary>
        public static readonly DependencyProperty CanDeactivateProperty = DependencyProperty.Register("CanDeactivate", typeof(bool), typeof(DateTimeRangePicker), new PropertyMetadata(false));

        /// <summary>
        /// When true, an absolute range with neither start nor end enabled is marked invalid by
        /// OnPropertiesChanged.
        /// </summary>
        public static readonly DependencyProperty CanPartialAbsoluteProperty = DependencyProperty.Register("CanPartialAbsolute", typeof(bool), typeof(DateTimeRangePicker), new PropertyMetadata(true, OnPropertiesChanged));

        /// <summary>
        /// Chooses the branch taken by GetDateTimeRange, SpanOverMultipleDays and the validity
        /// rules in OnPropertiesChanged.
        /// </summary>
        public static readonly DependencyProperty CurrentTimeRangeTypeProperty = DependencyProperty.Register("CurrentTimeRangeType", typeof(DateTimeRangeType), typeof(DateTimeRangePicker), new PropertyMetadata(DateTimeRangeType.Relative, OnPropertiesChanged));

        /// <summary>
        /// How far before the current moment TimeFrom is placed by SetupInitialFromTo when a start
        /// time is enabled; a change re-runs the whole offset refresh.
        /// </summary>
        public static readonly DependencyProperty InitialOffsetProperty = DependencyProperty.Register("InitialOffset", typeof(TimeSpan), typeof(DateTimeRangePicker), new UIPropertyMetadata(DateTimeFilter.DefaultInitialOffset, OnOffsetsChanged));

        /// <summary>
        /// When true, the unit combos offer only Year, Month, Week and Day.
        /// </summary>
        public static readonly DependencyProperty IsDayRangeProperty = DependencyProperty.Register("IsDayRange", typeof(bool), typeof(DateTimeRangePicker), new PropertyMetadata(false, OnPropertyIsDayRangeChanged));

        /// <summary>
        /// False means the start is unbounded; while it is off, TimeFrom is held at
        /// DateTime.MinValue.
        /// </summary>
        public static readonly DependencyProperty IsFromProperty = DependencyProperty.Register("IsFrom", typeof(bool), typeof(DateTimeRangePicker), new PropertyMetadata(true, OnPropertiesChanged));

        /// <summary>
        /// False means TimeFrom carries only a date, at midnight.
        /// </summary>
        public static readonly DependencyProperty IsFromTimeSetProperty = DependencyProperty.Register("IsFromTimeSet", typeof(bool), typeof(DateTimeRangePicker), new PropertyMetadata(false, OnPropertiesChanged));

        public static readonly DependencyProperty IsDayVisibleProperty = DependencyProperty.Register("IsDayVisible", typeof(bool), typeof(DateTimeRangePicker), new PropertyMetadata(true));

        public static readonly DependencyProperty IsMonthVisibleProperty = DependencyProperty.Register("IsMonthVisible", typeof(bool), typeof(DateTimeRangePicker), new PropertyMetadata(true));

        public static readonly DependencyProperty IsYearVisibleProperty = DependencyProperty.Register("IsYearVisible", typeof(bool), typeof(DateTimeRangePicker), new PropertyMetadata(true));

        /// <summary>
        /// False means the end is unbounded; while it is off, TimeTo is held at DateTime.MaxValue.
        /// </summary>
        public static readonly DependencyProperty IsToProperty = DependencyProperty.Register("IsTo", typeof(bool), typeof(DateTimeRangePicker), new PropertyMetadata(true, OnPropertiesChanged));

        /// <summary>
        /// False means TimeTo is pushed to the last millisecond of its day.
        /// </summary>
        public static readonly DependencyProperty IsToTimeSetProperty = DependencyProperty.Register("IsToTimeSet", typeof(bool), typeof(DateTimeRangePicker), new PropertyMetadata(false, OnPropertiesChanged));

        /// <summary>
        /// Because this property has a change callback, assigning it inside OnPropertiesChanged
        /// re-enters that method.
        /// </summary>
        public static readonly DependencyProperty IsValidProperty = DependencyProperty.Register("IsValid", typeof(bool), typeof(DateTimeRangePicker), new PropertyMetadata(true, OnPropertiesChanged));

        /// <summary>
        /// Written by ValidateDateDifference. It has no callback, so writing it does not re-run
        /// validation.
        /// </summary>
        public static readonly DependencyProperty IsWithinRangeProperty = DependencyProperty.Register("IsWithinRange", typeof(bool), typeof(DateTimeRangePicker), new PropertyMetadata(true));

        /// <summary>
        /// Upper bound on the span length; TimeSpan.MaxValue switches the maximum check off and
        /// makes MaxDate unbounded.
        /// </summary>
        public static readonly DependencyProperty MaximumOffsetProperty = DependencyProperty.Register("MaximumOffset", typeof(TimeSpan), typeof(DateTimeRangePicker), new PropertyMetadata(DateTimeFilter.DefaultMaximumOffset, OnOffsetsChanged));

        /// <summary>
        /// Lower bound on the span length; TimeSpan.Zero switches the minimum check off and also
        /// decides whether the unit combos list every unit.
        /// </summary>
        public static readonly DependencyProperty MinimumOffsetProperty = DependencyProperty.Register("MinimumOffset", typeof(TimeSpan), typeof(DateTimeRangePicker), new PropertyMetadata(DateTimeFilter.DefaultMinimumOffset, OnOffsetsChanged));

        /// <summary>
        /// Recomputed by UpdateMaxDate from TimeFrom and MaximumOffset whenever either of them
        /// changes.
        /// </summary>
        public static readonly DependencyProperty MaxDateProperty = DependencyProperty.Register("MaxDate", typeof(DateTime), typeof(DateTimeRangePicker), new PropertyMetadata(DateTime.MaxValue));

        /// <summary>
        /// The earliest selectable date.
        /// </summary>
        public static readonly DependencyProperty MinDateProperty = DependencyProperty.Register("MinDate", typeof(DateTime), typeof(DateTimeRangePicker), new PropertyMetadata(new DateTime(1997, 1, 1)));

        /// <summary>
        /// Count of TimeUnit steps back from now for a Relative range; 3 with Week means the last
        /// three weeks.
        /// </summary>
        public static readonly DependencyProperty QuantaProperty = DependencyProperty.Register("Quanta", typeof(int), typeof(DateTimeRangePicker), new PropertyMetadata(1, OnPropertiesChanged));

        /// <summary>
        /// Count of TimeUnitFuture steps forward from now for a RelativeInFuture range.
        /// </summary>
        public static readonly DependencyProperty QuantaFutureProperty = DependencyProperty.Register("QuantaFuture", typeof(int), typeof(DateTimeRangePicker), new PropertyMetadata(1, OnPropertiesChanged));

        /// <summary>
        /// This default is computed once, when the type is initialized, not per control. The
        /// constructor overwrites it through SetupInitialFromTo.
        /// </summary>
        public static readonly DependencyProperty TimeFromProperty = DependencyProperty.Register("TimeFrom", typeof(DateTime), typeof(DateTimeRangePicker), new PropertyMetadata(DateTime.Now - new TimeSpan(0, 1, 0, 0), OnPropertyTimeFromChanged));

        public static readonly DependencyProperty TimeToProperty = DependencyProperty.Register("TimeTo", typeof(DateTime), typeof(DateTimeRangePicker), new PropertyMetadata(DateTime.Now, OnPropertyTimeToChanged));

        public static readonly DependencyProperty TimeUnitProperty = DependencyProperty.Register("TimeUnit", typeof(RelativeTimeUnit), typeof(DateTimeRangePicker), new PropertyMetadata(RelativeTimeUnit.Day, OnPropertiesChanged));

        public static readonly DependencyProperty TimeUnitFutureProperty = DependencyProperty.Register("TimeUnitFuture", typeof(RelativeTimeUnit), typeof(DateTimeRangePicker), new PropertyMetadata(RelativeTimeUnit.Day, OnPropertiesChanged));

        /// <summary>
        /// A change converts TimeFrom and TimeTo between the zones, but only while the control is
        /// not yet loaded.
        /// </summary>
        public static readonly DependencyProperty TimeZoneProperty = DependencyProperty.Register("TimeZone", typeof(TimeZoneInfo), typeof(DateTimeRangePicker), new PropertyMetadata(TimeZoneInfo.Local, OnPropertyTimeZoneChanged));

        /// <summary>
        /// Set from the feature-flag configuration in the constructor. While false,
        /// RelativeInFuture is treated like no range by GetDateTimeRange and SpanOverMultipleDays.
        /// </summary>
        public static readonly DependencyProperty IsFutureDateFeatureAvailableProperty = DependencyProperty.Register("IsFutureDateFeatureAvailable", typeof(bool), typeof(DateTimeRangePicker), new UIPropertyMetadata(false));

        public static readonly DependencyProperty IsFutureDateSupportedProperty = DependencyProperty.Register("IsFutureDateSupported", typeof(bool), typeof(DateTimeRangePicker), new UIPropertyMetadata(false));

        /// <summary>
        /// The start date saved when the start is switched off, so UpdateFromDate can put it back
        /// on re-enable.
        /// </summary>
        private DateTime? m_previousDateTimeFrom;

        /// <summary>
        /// The start time of day removed when the start time is switched off, restored when it is
        /// switched on again.
        /// </summary>
        private TimeSpan? m_previousTimeFrom;

        /// <summary>
        /// The end time of day removed when the end time is switched off, restored by UpdateToTime
        /// for the SetTime label.
        /// </summary>
        private TimeSpan? m_previousTimeTo;

        /// <summary>
        /// The current time of day captured for the NowTime label; UpdateToTime sets it immediately
        /// before using it.
        /// </summary>
        private TimeSpan? m_currentTimeTo;

        /// <summary>
        /// Width of the permitted span. For example, a 1 h minimum and a 7 day maximum give 6 days
        /// 23 h.
        /// </summary>
        public TimeSpan AllowableRange => MaximumOffset.Subtract(MinimumOffset);

        public bool CanDeactivate
        {
            get => (bool)GetValue(CanDeactivateProperty);
            set => SetValue(CanDeactivateProperty, value);
        }
        public bool CanPartialAbsolute
        {
            get
            {
                return (bool)GetValue(CanPartialAbsoluteProperty);
            }
            set
            {
                SetValue(CanPartialAbsoluteProperty, value);
            }
        }

        public DateTimeRangeType CurrentTimeRangeType
        {
            get
            {
                return (DateTimeRangeType)GetValue(CurrentTimeRangeTypeProperty);
            }
            set
            {
                SetValue(CurrentTimeRangeTypeProperty, value);
            }
        }

        public TimeSpan InitialOffset
        {
            get
            {
                return (TimeSpan)GetValue(InitialOffsetProperty);
            }
            set
            {
                SetValue(InitialOffsetProperty, value);
            }
        }

        public bool IsDayRange
        {
            get
            {
                return (bool)GetValue(IsDayRangeProperty);
            }
            set
            {
                SetValue(IsDayRangeProperty, value);
            }
        }

        public bool IsDayVisible
        {
            get
            {
                return (bool)GetValue(IsDayVisibleProperty);
            }
            set
            {
                SetValue(IsDayVisibleProperty, value);
            }
        }

        public bool IsFrom
        {
            get
            {
                return (bool)GetValue(IsFromProperty);
            }
            set
            {
                SetValue(IsFromProperty, value);
            }
        }

        public bool IsFromTimeSet
        {
            get
            {
                return (bool)GetValue(IsFromTimeSetProperty);
            }
            set
            {
                SetValue(IsFromTimeSetProperty, value);
            }
        }

        public bool IsFutureDateFeatureAvailable
        {
            get
            {
                return (bool)GetValue(IsFutureDateFeatureAvailableProperty);
            }
            set
            {
                SetValue(IsFutureDateFeatureAvailableProperty, value);
            }
        }

        public bool IsFutureDateSupported
        {
            get
            {
                return (bool)GetValue(IsFutureDateSupportedProperty);
            }
            set
            {
                SetValue(IsFutureDateSupportedProperty, value);
            }
        }

        public bool IsMonthVisible
        {
            get
            {
                return (bool)GetValue(IsMonthVisibleProperty);
            }
            set
            {
                SetValue(IsMonthVisibleProperty, value);
            }
        }

        public bool IsTo
        {
            get
            {
                return (bool)GetValue(IsToProperty);
            }
            set
            {
                SetValue(IsToProperty, value);
            }
        }

        public bool IsToTimeSet
        {
            get
            {
                return (bool)GetValue(IsToTimeSetProperty);
            }
            set
            {
                SetValue(IsToTimeSetProperty, value);
            }
        }

        public bool IsValid
        {
            get
            {
                return (bool)GetValue(IsValidProperty);
            }
            set
            {
                SetValue(IsValidProperty, value);
            }
        }

        public bool IsWithinRange
        {
            get
            {
                return (bool)GetValue(IsWithinRangeProperty);
            }
            set
            {
                SetValue(IsWithinRangeProperty, value);
            }
        }

        public bool IsYearVisible
        {
            get
            {
                return (bool)GetValue(IsYearVisibleProperty);
            }
            set
            {
                SetValue(IsYearVisibleProperty, value);
            }
        }

        public DateTime MaxDate
        {
            get
            {
                return (DateTime)GetValue(MaxDateProperty);
            }
            set
            {
                SetValue(MaxDateProperty, value);
            }
        }

        public TimeSpan MaximumOffset
        {
            get
            {
                return (TimeSpan)GetValue(MaximumOffsetProperty);
            }
            set
            {
                SetValue(MaximumOffsetProperty, value);
            }
        }

        public DateTime MinDate
        {
            get
            {
                return (DateTime)GetValue(MinDateProperty);
            }
            set
            {
                SetValue(MinDateProperty, value);
            }
        }

        public TimeSpan MinimumOffset
        {
            get
            {
                return (TimeSpan)GetValue(MinimumOffsetProperty);
            }
            set
            {
                SetValue(MinimumOffsetProperty, value);
            }
        }

        public int Quanta
        {
            get
            {
                return (int)GetValue(QuantaProperty);
            }
            set
            {
                SetValue(QuantaProperty, value);
            }
        }

        public int QuantaFuture
        {
            get
            {
                return (int)GetValue(QuantaFutureProperty);
            }
            set
            {
                SetValue(QuantaFutureProperty, value);
            }
        }

        /// <summary>
        /// True when the selected range is longer than one day. A span of exactly 24 hours counts
        /// as false, because every comparison is strict.
        /// </summary>
        public bool SpanOverMultipleDays
        {
            get
            {
                bool result = false;
                if (CurrentTimeRangeType == DateTimeRangeType.Absolute)
                {
                    // True in three cases: both bounds are set and more than a day apart; the
                    // start is off (open-ended back in time); or the end is off and the start lies
                    // more than a day before now.
                    if ((IsFrom && IsTo && TimeTo - TimeFrom > new TimeSpan(1, 0, 0, 0)) || (!IsFrom || (!IsTo && DateTime.Now - TimeFrom > new TimeSpan(1, 0, 0, 0))))
                    {
                        result = true;
                    }
                }
                else if (CurrentTimeRangeType == DateTimeRangeType.Relative && Quanta > 0)
                {
                    // Each threshold is the number of that unit in one day. For example, 36 Hour
                    // gives true, while 24 Hour or 1 Day gives false.
                    switch (TimeUnit)
                    {
                        case RelativeTimeUnit.Year:
                        case RelativeTimeUnit.Month:
                        case RelativeTimeUnit.Week:
                            result = true;
                            break;
                        case RelativeTimeUnit.Day:
                            result = Quanta > 1;
                            break;
                        case RelativeTimeUnit.Hour:
                            result = Quanta > 24;
                            break;
                        case RelativeTimeUnit.Minute:
                            result = Quanta > 1440;
                            break;
                        case RelativeTimeUnit.Second:
                            result = Quanta > 86400;
                            break;
                    }
                }
                else if (IsFutureDateFeatureAvailable && CurrentTimeRangeType == DateTimeRangeType.RelativeInFuture && QuantaFuture > 0)
                {
                    // Same thresholds as the past branch, applied to the future count and unit.
                    switch (TimeUnitFuture)
                    {
                        case RelativeTimeUnit.Year:
                        case RelativeTimeUnit.Month:
                        case RelativeTimeUnit.Week:
                            result = true;
                            break;
                        case RelativeTimeUnit.Day:
                            result = QuantaFuture > 1;
                            break;
                        case RelativeTimeUnit.Hour:
                            result = QuantaFuture > 24;
                            break;
                        case RelativeTimeUnit.Minute:
                            result = QuantaFuture > 1440;
                            break;
                        case RelativeTimeUnit.Second:
                            result = QuantaFuture > 86400;
                            break;
                    }
                }
                return result;
            }
        }

        public DateTime TimeFrom
        {
            get
            {
                return (DateTime)GetValue(TimeFromProperty);
            }
            set
            {
                SetValue(TimeFromProperty, value);
            }
        }

        public DateTime TimeTo
        {
            get
            {
                return (DateTime)GetValue(TimeToProperty);
            }
            set
            {
                SetValue(TimeToProperty, value);
            }
        }

        public RelativeTimeUnit TimeUnit
        {
            get
            {
                return (RelativeTimeUnit)GetValue(TimeUnitProperty);
            }
            set
            {
                SetValue(TimeUnitProperty, value);
            }
        }

        public RelativeTimeUnit TimeUnitFuture
        {
            get
            {
                return (RelativeTimeUnit)GetValue(TimeUnitFutureProperty);
            }
            set
            {
                SetValue(TimeUnitFutureProperty, value);
            }
        }

        public TimeZoneInfo TimeZone
        {
            get
            {
                return (TimeZoneInfo)GetValue(TimeZoneProperty);
            }
            set
            {
                SetValue(TimeZoneProperty, value);
            }
        }

        /// <summary>
        /// Raised at the end of OnPropertiesChanged, after IsValid has settled, and only while the
        /// control is loaded.
        /// </summary>
        public event EventHandler PropertyChanged;

        public DateTimeRangePicker()
        {
            // Runs before InitializeComponent. The TimeFrom and TimeTo callbacks this triggers
            // find IsLoaded false, so no validation or event happens yet.
            SetupInitialFromTo();
            InitializeComponent();
            // Must come after InitializeComponent, because it fills the unit combos created there.
            InitializeResources();

            //Load future date settings from config
            var featureConfig = GlobalConfigurationManager.GetConfigurationSection<KrakenFeatureFlagsSection>("GeneralSettings");
            // When the section is missing, the future-date feature keeps its default of false.
            if (featureConfig != null)
            {
                IsFutureDateFeatureAvailable = featureConfig.EnableFutureDateReportFilter;
            }

            // A close click on any of the four sub-controls switches that part off; see the
            // UpdateFrom and UpdateTo methods.
            m_dtDateFrom.CloseClicked += OnDateFromClosed;
            m_dtTimeFrom.CloseClicked += OnTimeFromClosed;
            m_dtDateTo.CloseClicked += OnDateToClosed;
            m_dtTimeTo.CloseClicked += OnTimeToClosed;
        }

        /// <summary>
        /// Disposes the four sub-controls and nulls their fields, so a second call does nothing.
        /// </summary>
        public void Dispose()
        {
            if (m_dtDateFrom != null)
            {
                m_dtDateFrom.Dispose();
                m_dtDateFrom = null;
            }
            if (m_dtTimeFrom != null)
            {
                m_dtTimeFrom.Dispose();
                m_dtTimeFrom = null;
            }
            if (m_dtDateTo != null)
            {
                m_dtDateTo.Dispose();
                m_dtDateTo = null;
            }
            if (m_dtTimeTo != null)
            {
                m_dtTimeTo.Dispose();
                m_dtTimeTo = null;
            }
        }

        /// <summary>
        /// Close clicks pass false, switching the matching date or time off.
        /// </summary>
        private void OnDateFromClosed(object sender, EventArgs e)
        {
            UpdateFromDate(false);
        }

        private void OnDateToClosed(object sender, EventArgs e)
        {
            UpdateToDate(false);
        }

        /// <summary>
        /// Set clicks pass true, switching the matching date or time back on.
        /// </summary>
        private void OnIsFromDateSetClick(object sender, RoutedEventArgs e)
        {
            UpdateFromDate(true);
        }

        private void OnIsFromTimeSetClick(object sender, RoutedEventArgs e)
        {
            UpdateFromTime(true);
        }

        private void OnIsToDateSetClick(object sender, RoutedEventArgs e)
        {
            UpdateToDate(true);
        }

        /// <summary>
        /// SetTime asks UpdateToTime to restore the end time saved when it was switched off, rather
        /// than taking the current time.
        /// </summary>
        private void OnIsToTimeSetClick(object sender, RoutedEventArgs e)
        {
            UpdateToTime(true, SelectedTimeLabel.SetTime);
        }

        private void OnTimeFromClosed(object sender, EventArgs e)
        {
            UpdateFromTime(false);
        }

        private void OnTimeToClosed(object sender, EventArgs e)
        {
            UpdateToTime(false, SelectedTimeLabel.SetTime);
        }

        /// <summary>
        /// Builds the range for the current mode. The relative modes are anchored at
        /// DateTime.UtcNow, while the absolute mode uses TimeFrom and TimeTo exactly as stored.
        /// </summary>
        public DataRange<DateTime> GetDateTimeRange()
        {
            if (CurrentTimeRangeType == DateTimeRangeType.Absolute)
            {
                // The start is inclusive and the end exclusive; a bound that is switched off
                // becomes Unbounded while keeping its placeholder value.
                FieldRangeType lowerBoundType = FieldRangeType.Closed;
                FieldRangeType upperBoundType = FieldRangeType.Open;
                
                if(!IsFrom)
                {
                    lowerBoundType = FieldRangeType.Unbounded;
                }

                if(!IsTo)
                {
                    upperBoundType = FieldRangeType.Unbounded;
                }
                
                return new DataRange<DateTime>(TimeFrom, lowerBoundType, TimeTo, upperBoundType);
            }

            if (CurrentTimeRangeType == DateTimeRangeType.Relative)
            {
                // For example, Quanta 2 with Day gives the two days up to now, with now as the
                // upper bound.
                var now = DateTime.UtcNow;
                var delta = TimeHelper.Substract(now, TimeUnit, Quanta);
                
                return new DataRange<DateTime>(delta, FieldRangeType.Closed, now, FieldRangeType.OpenClosed);                
            }

            // The future range runs from now up to QuantaFuture units ahead; without the feature
            // flag, control falls through to the unbounded range below.
            if (IsFutureDateFeatureAvailable && CurrentTimeRangeType == DateTimeRangeType.RelativeInFuture)
            {
                var now = DateTime.UtcNow;
                var delta = TimeHelper.Add(now, TimeUnitFuture, QuantaFuture);

                return new DataRange<DateTime>(now, FieldRangeType.Closed, delta, FieldRangeType.OpenClosed);
            }

            // For None, or for a future range while the feature is off, both bounds are Unbounded,
            // so ValidateDateDifference sees a zero-length difference.
            return new DataRange<DateTime>(DateTime.UtcNow, FieldRangeType.Unbounded, DateTime.UtcNow, FieldRangeType.Unbounded);
        }

        /// <summary>
        /// SetCurrentValue changes the values without replacing any binding on these properties.
        /// IsFromTimeSet and IsToTimeSet are left as they are, so SetupInitialFromTo rebuilds the
        /// times under the current flags.
        /// </summary>
        public void Reset()
        {
            SetCurrentValue(CurrentTimeRangeTypeProperty, CanDeactivate ? DateTimeRangeType.None : DateTimeRangeType.Relative);
            SetCurrentValue(IsFromProperty, true);
            SetCurrentValue(IsToProperty, true);

            SetCurrentValue(QuantaProperty, 1);
            SetCurrentValue(TimeUnitProperty, RelativeTimeUnit.Day);
            SetCurrentValue(QuantaFutureProperty, 1);
            SetCurrentValue(TimeUnitFutureProperty, RelativeTimeUnit.Day);

            SetupInitialFromTo();
        }

        protected void OnIsDayRangeChanged()
        {
            InitializeTimeUnitCombo();
        }

        /// <summary>
        /// The order matters: new start and end values come first so that validation and MaxDate
        /// are computed against them.
        /// </summary>
        protected void OnOffsetsChanged()
        {
            SetupInitialFromTo();
            InitializeTimeUnitCombo();
            ValidateDateDifference();
            UpdateMaxDate();
        }

        /// <summary>
        /// Does nothing before the control is loaded. Each path raises PropertyChanged exactly
        /// once, either directly at the end or through the re-entrant call triggered by assigning
        /// IsValid.
        /// </summary>
        protected void OnPropertiesChanged()
        {
            if (IsLoaded)
            {
                // Refreshes IsWithinRange first, because both validity branches read it.
                ValidateDateDifference();

                // An absolute range is invalid when both bounds are set and either the end is not
                // after the start or the span is out of range, or when partial absolute ranges are
                // allowed and both bounds are off.
                if (CurrentTimeRangeType == DateTimeRangeType.Absolute && ((IsFrom && IsTo && (TimeTo <= TimeFrom || !IsWithinRange)) || (CanPartialAbsolute && !IsFrom && !IsTo)))
                {
                    // Assigning IsValid fires its callback, which re-runs this method and raises
                    // the event, so returning here avoids raising it twice. If IsValid is already
                    // false, control falls through to the event.
                    if (IsValid)
                    {
                        IsValid = false;

                        return;
                    }
                }
                else if (CurrentTimeRangeType != DateTimeRangeType.None)
                {
                    // For every other non-None case, IsValid follows IsWithinRange, returning
                    // after each change for the same re-entrancy reason. With None, IsValid is
                    // left unchanged.
                    if (!IsValid)
                    {
                        if (IsWithinRange)
                        {
                            IsValid = true;

                            return;
                        }
                    }
                    else
                    {
                        if (!IsWithinRange)
                        {
                            IsValid = false;

                            return;
                        }
                    }
                }

                this.PropertyChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Re-expresses the stored values in the new zone through UTC. For example, 10:00 in UTC+2
        /// becomes 08:00 UTC and then 03:00 in UTC−5. Once the control is loaded, a zone change
        /// leaves the values alone.
        /// </summary>
        protected void OnTimeZoneChanged(TimeZoneInfo tzOld, TimeZoneInfo tzNew)
        {
            if (!IsLoaded)
            {
                // Retrieve hidden (value none) values before conversion
                var timeToTemp = TimeTo;

                // Apply conversion to visible values (value from/to) stored in UTC, display in localtime
                SetCurrentValue(TimeFromProperty, TimeZoneUtil.ToLocalTime(TimeZoneUtil.ToUniversalTime(TimeFrom, tzOld), tzNew));
                SetCurrentValue(TimeToProperty, TimeZoneUtil.ToLocalTime(TimeZoneUtil.ToUniversalTime(timeToTemp, tzOld), tzNew));
            }
        }

        /// <summary>
        /// The static callbacks below only forward a change to the instance method of the picker
        /// whose property changed.
        /// </summary>
        private static void OnOffsetsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is DateTimeRangePicker dateTimeRangePicker)
            {
                dateTimeRangePicker.OnOffsetsChanged();
            }
        }

        private static void OnPropertiesChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is DateTimeRangePicker dateTimeRangePicker)
            {
                dateTimeRangePicker.OnPropertiesChanged();
            }
        }

        private static void OnPropertyIsDayRangeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is DateTimeRangePicker dateTimeRangePicker)
            {
                dateTimeRangePicker.OnIsDayRangeChanged();
            }
        }

        private static void OnPropertyTimeFromChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is DateTimeRangePicker dateTimeRangePicker)
            {
                dateTimeRangePicker.OnTimeFromChanged();
            }
        }

        private static void OnPropertyTimeToChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is DateTimeRangePicker dateTimeRangePicker)
            {
                dateTimeRangePicker.OnTimeToChanged();
            }
        }

        private static void OnPropertyTimeZoneChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is DateTimeRangePicker dateTimeRangePicker)
            {
                dateTimeRangePicker.OnTimeZoneChanged((TimeZoneInfo)e.OldValue, (TimeZoneInfo)e.NewValue);
            }
        }

        /// <summary>
        /// TimeSpan.Compare returns −1, 0 or 1, so this is true when t1 &lt;= t2.
        /// </summary>
        private static bool TimeSpanLessOrEqual(TimeSpan t1, TimeSpan t2)
        {
            var result = TimeSpan.Compare(t1, t2);

            return (result == -1 || result == 0);
        }

        private void InitializeResources()
        {
            InitializeTimeUnitCombo();
        }

        /// <summary>
        /// Fills both unit combos with units suited to the minimum offset. A unit that would be
        /// smaller than the minimum span is left out.
        /// </summary>
        private void InitializeTimeUnitCombo()
        {
            // The selections are read before ItemsSource is replaced and written back at the end,
            // so the chosen units survive the swap of item lists.
            var selectedTimeUnit = TimeUnit;
            var selectedTimeUnitFuture = TimeUnitFuture;

            // With no minimum and no day-only restriction, every RelativeTimeUnit value is
            // offered.
            if (MinimumOffset == TimeSpan.Zero && !IsDayRange)
            {
                m_comboTimeUnit.ItemsSource = Enum.GetValues(typeof(RelativeTimeUnit));
                m_comboTimeUnitFuture.ItemsSource = Enum.GetValues(typeof(RelativeTimeUnit));
            }
            else
            {
                // Both combos share this one list instance.
                var list = new List<RelativeTimeUnit>();
                list.Add(RelativeTimeUnit.Year);
                list.Add(RelativeTimeUnit.Month);
                list.Add(RelativeTimeUnit.Week);
                list.Add(RelativeTimeUnit.Day);

                // Each finer unit is added only while the minimum offset is below one of it. For
                // example, a 2 h minimum gives Year, Month, Week, Day and Hour but no Minute or
                // Second.
                if (!IsDayRange)
                {
                    if (MinimumOffset < new TimeSpan(1, 0, 0, 0))
                    {
                        list.Add(RelativeTimeUnit.Hour);
                    }
                    if (MinimumOffset < new TimeSpan(0, 1, 0, 0))
                    {
                        list.Add(RelativeTimeUnit.Minute);
                    }
                    if (MinimumOffset < new TimeSpan(0, 0, 1, 0))
                    {
                        list.Add(RelativeTimeUnit.Second);
                    }
                }
                m_comboTimeUnit.ItemsSource = list;
                m_comboTimeUnitFuture.ItemsSource = list;
            }

            SetCurrentValue(TimeUnitProperty, selectedTimeUnit);
            SetCurrentValue(TimeUnitFutureProperty, selectedTimeUnitFuture);
        }

        /// <summary>
        /// MaxDate depends on TimeFrom, so it is refreshed before validation runs.
        /// </summary>
        private void OnTimeFromChanged()
        {
            UpdateMaxDate();
            OnPropertiesChanged();
        }

        private void OnTimeToChanged()
        {
            OnPropertiesChanged();
        }

        /// <summary>
        /// Sets the default start and end around the current moment, honouring the time-set flags.
        /// </summary>
        private void SetupInitialFromTo()
        {
            DateTime now = DateTime.Now;

            if (!IsFromTimeSet)
            {
                // Without a start time, the start is the date of one hour ago. Its time of day is
                // saved for later, so at 00:30 the start becomes yesterday with 23:30 remembered.
                DateTime time = now - new TimeSpan(0, 1, 0, 0);

                m_previousTimeFrom = time.TimeOfDay;
                SetCurrentValue(TimeFromProperty, new DateTime(time.Year, time.Month, time.Day));
            }
            else
            {
                // With a start time enabled, the start is placed InitialOffset before the current
                // moment, so it does not depend on the TimeTo value assigned below.
                SetCurrentValue(TimeFromProperty, now - InitialOffset);
            }

            if (!IsToTimeSet)
            {
                // Both end-time fields get now's time of day, so switching the end time on later
                // has a value to restore.
                m_currentTimeTo = now.TimeOfDay;
                m_previousTimeTo = now.TimeOfDay;

                // Without an end time, the end is the last millisecond of today: midnight of
                // tomorrow minus 1 ms, that is 23:59:59.999.
                var dateTime = new DateTime(now.Year, now.Month, now.Day);
                dateTime = dateTime.AddDays(1);
                SetCurrentValue(TimeToProperty, dateTime.AddMilliseconds(-1));
            }
            else
            {
                SetCurrentValue(TimeToProperty, now);
            }
        }

        /// <summary>
        /// Switches the start on or off. IsFrom is set first, because the TimeFrom callbacks that
        /// follow read it during validation.
        /// </summary>
        private void UpdateFromDate(bool isVisible)
        {
            IsFrom = isVisible;

            if (!IsFrom)
            {
                m_previousDateTimeFrom = TimeFrom;
                SetCurrentValue(TimeFromProperty, DateTime.MinValue);

                // TimeFrom is already DateTime.MinValue here, so UpdateFromTime only clears the
                // flag and leaves the saved start time untouched.
                UpdateFromTime(false);
            }
            else
            {
                // Re-enabling restores the saved date and then switches the start time on. With no
                // saved date, only IsFrom changes.
                if (m_previousDateTimeFrom.HasValue)
                {
                    SetCurrentValue(TimeFromProperty, m_previousDateTimeFrom.Value);
                    UpdateFromTime(true);
                }
            }
        }

        /// <summary>
        /// Switches the start time of day on or off, keeping the date of TimeFrom.
        /// </summary>
        private void UpdateFromTime(bool isVisible)
        {
            IsFromTimeSet = isVisible;

            if (!IsFromTimeSet)
            {
                // DateTime.MinValue marks a disabled start, and there is no time to save from it.
                if (TimeFrom != DateTime.MinValue)
                {
                    m_previousTimeFrom = TimeFrom.TimeOfDay;
                    SetCurrentValue(TimeFromProperty, new DateTime(TimeFrom.Year, TimeFrom.Month, TimeFrom.Day));
                }
            }
            else
            {
                if (m_previousTimeFrom.HasValue)
                {
                    // Rebuilds TimeFrom from its own date plus the saved time, to millisecond
                    // precision; any finer ticks are dropped.
                    SetCurrentValue(TimeFromProperty, new DateTime(TimeFrom.Year, TimeFrom.Month, TimeFrom.Day, m_previousTimeFrom.Value.Hours, m_previousTimeFrom.Value.Minutes, m_previousTimeFrom.Value.Seconds, m_previousTimeFrom.Value.Milliseconds));
                }
            }
        }

        private void UpdateMaxDate()
        {
            // TimeSpan.MaxValue means no maximum. It is checked first because adding it to TimeFrom
            // would overflow.
            if (MaximumOffset == TimeSpan.MaxValue)
            {
                MaxDate = DateTime.MaxValue;
            }
            else
            {
                // The latest selectable date is TimeFrom plus the maximum span. For example, a
                // 30-day maximum allows dates up to 30 days after TimeFrom.
                MaxDate = TimeFrom + MaximumOffset;
            }
        }

        /// <summary>
        /// Switches the end on or off. Switching it off parks TimeTo at DateTime.MaxValue, and
        /// UpdateToTime then skips its end-of-day step.
        /// </summary>
        private void UpdateToDate(bool isVisible)
        {
            IsTo = isVisible;

            if (!IsTo)
            {
                SetCurrentValue(TimeToProperty, DateTime.MaxValue);
                UpdateToTime(false, SelectedTimeLabel.NowTime);
            }
            else
            {
                IsToTimeSet = IsFromTimeSet;

                // Re-enabling places the end at the current moment, with the end time shown.
                SetCurrentValue(TimeToProperty, DateTime.Now);
                UpdateToTime(true, SelectedTimeLabel.NowTime);
                
            }
        }

        /// <summary>
        /// Switches the end time of day on or off. When switching it on, the label chooses between
        /// the current time (NowTime) and the time saved when it was switched off (SetTime).
        /// </summary>
        private void UpdateToTime(bool isVisible, SelectedTimeLabel selectedLabel)
        {
            IsToTimeSet = isVisible;

            if (!IsToTimeSet)
            {
                // Switching off saves the time of day and moves TimeTo to the end of its day. For
                // example, 14:20 on the 5th becomes the 5th at 23:59:59.999, with 14:20
                // remembered.
                if (TimeTo != DateTime.MaxValue)
                {
                    m_previousTimeTo = TimeTo.TimeOfDay;

                    var dateTime = new DateTime(TimeTo.Year, TimeTo.Month, TimeTo.Day);
                    dateTime = dateTime.AddDays(1);
                    SetCurrentValue(TimeToProperty, dateTime.AddMilliseconds(-1));
                }
            }
            else
            {
                // Takes the current time of day but keeps the date already in TimeTo.
                if (selectedLabel.Equals(SelectedTimeLabel.NowTime))
                {
                    m_currentTimeTo = DateTime.Now.TimeOfDay;

                    SetCurrentValue(TimeToProperty, new DateTime(TimeTo.Year, TimeTo.Month, TimeTo.Day, m_currentTimeTo.Value.Hours, m_currentTimeTo.Value.Minutes, m_currentTimeTo.Value.Seconds, m_currentTimeTo.Value.Milliseconds));
                }
                else if (selectedLabel.Equals(SelectedTimeLabel.SetTime) && m_previousTimeTo.HasValue)
                {
                    // Restores the saved end time onto TimeTo's date; with nothing saved, TimeTo
                    // is left unchanged.
                    SetCurrentValue(TimeToProperty, new DateTime(TimeTo.Year, TimeTo.Month, TimeTo.Day, m_previousTimeTo.Value.Hours, m_previousTimeTo.Value.Minutes, m_previousTimeTo.Value.Seconds, m_previousTimeTo.Value.Milliseconds));
                }
            }
        }

        /// <summary>
        /// Sets IsWithinRange by comparing the length of the current range against the minimum and
        /// maximum offsets, both inclusive.
        /// </summary>
        private void ValidateDateDifference()
        {
            TimeSpan difference;

            var dateTimeRange = GetDateTimeRange();
            if (dateTimeRange != null)
            {
                // The length is taken from the range GetDateTimeRange builds. With a bound
                // switched off, its placeholder (DateTime.MinValue or DateTime.MaxValue) makes the
                // span huge.
                difference = dateTimeRange.UpperBound.Subtract(dateTimeRange.LowerBound);
            }
            else
            {
                difference = TimeTo.Subtract(TimeFrom);
            }

            // For example, with a 1 h minimum and a 7 day maximum, a 2 Day relative range has a 2
            // day span and passes both checks.
            bool minimumCheck = MinimumOffset == TimeSpan.Zero || TimeSpanLessOrEqual(MinimumOffset, difference);
            bool maximumCheck = MaximumOffset == TimeSpan.MaxValue || TimeSpanLessOrEqual(difference, MaximumOffset);

            IsWithinRange = minimumCheck && maximumCheck;
        }
    }
}
