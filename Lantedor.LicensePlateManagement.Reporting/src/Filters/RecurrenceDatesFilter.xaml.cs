/*
 * A WPF report filter that builds a RecurrenceDatesCriteria from a set of dependency properties
 * and weekday checkboxes, and shows which recurrence dates fall inside the report's date range.
 * Each property change callback copies its new value into the single shared m_criteria and, for
 * most properties, raises OnValueChanged; RefreshValue then publishes that same object as the
 * filter's Value. ValidateState reads the sibling DateTimeFilter found when the report's filters
 * are built, flattens its range, and asks the criteria to compute recurrence dates inside it,
 * listing them or adding a warning when there are none. A timer repeats that validation every ten
 * seconds while this filter is expanded on its own report's page and the sibling range is not
 * absolute. m_criteria is only created or adopted in InitializeValue, and the handlers dereference
 * it, so they depend on InitializeValue having run.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Lantedor.Diagnostics.Timing;
using Lantedor.Epsilon.Common.Interfaces.Pages;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Platform.Common;
using Lantedor.Platform.Common.DateAndTime;
using Lantedor.Platform.Windows.Controls;
using Lantedor.Platform.Windows.Controls.Filters;
using Lantedor.Sentinel.Common.Config;
using Lantedor.Sentinel.Windows.Data.DataRanges;
using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Common.Interfaces.Reporting;
using Lantedor.Synergis.Windows.Data.Criterias;
using Lantedor.Threading;
using Lantedor.Threading.Tasks;
using Lantedor.TimeZone;
using Lantedor.Utils;
using Lantedor.Workspace.Pages;
using IPage = Lantedor.Workspace.Pages.IPage;

namespace Lantedor.Synergis.Reporting.AutoVu.Filters
{
    /// <summary>
    /// Filter used to filter the LPRScans that are repeated on a recurrence.
    /// </summary>
    public partial class RecurrenceDatesFilter
    {
        #region Dependency property stuff

        /// <summary>
        /// Used to store the list of units for recurrence (day, week, month, etc.)
        /// </summary>
        public static readonly DependencyProperty RecurrenceDateTypesItemSourceProperty = DependencyProperty.Register(
            "RecurrenceDateTypesItemSource",
            typeof(ObservableCollection<DurationUnit>),
            typeof(RecurrenceDatesFilter),
            new PropertyMetadata(new ObservableCollection<DurationUnit>()));

        /// <summary>
        /// The repeat rate unit for unit (day, week, month, etc.)
        /// </summary>
        public static readonly DependencyProperty RecurrenceUnitTypeProperty = DependencyProperty.Register(
            "RecurrenceUnitType",
            typeof(DurationUnit),
            typeof(RecurrenceDatesFilter),
            new PropertyMetadata(DurationUnit.Day, OnPropertyRecurrenceDateTypeChanged));

        /// <summary>
        /// Check if a specific time range is specified.
        /// </summary>
        public static readonly DependencyProperty IsSpecificTimeRangeProperty = DependencyProperty.Register(
            "IsSpecificTimeRange",
            typeof(bool),
            typeof(RecurrenceDatesFilter),
            new PropertyMetadata(false, OnPropertyIsSpecificTimeRangeChanged));

        /// <summary>
        /// Option to filter common license plate reads.
        /// </summary>
        public static readonly DependencyProperty FilterCommonPlatesProperty = DependencyProperty.Register(
            "FilterCommonPlates",
            typeof(bool),
            typeof(RecurrenceDatesFilter),
            new PropertyMetadata(false, OnFilterCommonPlatesChanged));

        /// <summary>
        /// The available time range to search from.
        /// </summary>
        public static readonly DependencyProperty TimeFromProperty = DependencyProperty.Register(
            "TimeFrom",
            typeof(DateTime),
            typeof(RecurrenceDatesFilter),
            new PropertyMetadata(new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Local), OnPropertyTimeFromChanged));

        /// <summary>
        /// The computed recurrence dates.
        /// </summary>
        public static readonly DependencyProperty ComputedRecurrenceDatesProperty = DependencyProperty.Register(
            "ComputedRecurrenceDates",
            typeof(ObservableCollection<string>),
            typeof(RecurrenceDatesFilter),
            new PropertyMetadata(new ObservableCollection<string>()));

        /// <summary>
        /// The available time range to search to.
        /// </summary>
        public static readonly DependencyProperty TimeToProperty = DependencyProperty.Register(
            "TimeTo",
            typeof(DateTime),
            typeof(RecurrenceDatesFilter),
            new PropertyMetadata(new DateTime(1, 1, 1, 23, 59, 59, 0, DateTimeKind.Local), OnPropertyTimeToChanged));

        /// <summary>
        /// The repeat rate unit for repeat rate (every x day', 'every x week', etc.)
        /// </summary>
        public static readonly DependencyProperty RepeatRateProperty = DependencyProperty.Register(
            "RepeatRate",
            typeof(int),
            typeof(RecurrenceDatesFilter), new PropertyMetadata(1, OnPropertyRepeatRateChanged));

        /// <summary>
        /// The day on which appearances should be searched.
        /// </summary>
        public static readonly DependencyProperty OnDayNumberProperty = DependencyProperty.Register(
        "OnDayNumber",
         typeof(int),
         typeof(RecurrenceDatesFilter),
         new PropertyMetadata(1, OnPropertyOnDayNumberChanged));

        /// <summary>
        /// The WeekDay on which appearances should be searched.
        /// </summary>
        public static readonly DependencyProperty OnTheWeekDayProperty = DependencyProperty.Register(
            "OnTheWeekDay",
            typeof(WeekDays),
            typeof(RecurrenceDatesFilter),
            new PropertyMetadata(WeekDays.Sunday, OnPropertyOnTheWeekDayChanged));

        /// <summary>
        /// The ordinal of the WeekDay on which appearances should be searched.
        /// </summary>
        public static readonly DependencyProperty OnTheOrdinalProperty = DependencyProperty.Register(
            "OnTheOrdinal",
            typeof(DayOrdinal),
            typeof(RecurrenceDatesFilter),
            new PropertyMetadata(DayOrdinal.First, OnPropertyOnTheOrdinalChanged));

        /// <summary>
        /// The month in which appearances should be searched.
        /// </summary>
        public static readonly DependencyProperty OfMonthProperty = DependencyProperty.Register(
            "OfMonth",
            typeof(Month),
            typeof(RecurrenceDatesFilter),
            new PropertyMetadata(Month.January, OnPropertyOfMonthChanged));

        /// <summary>
        /// the type of repeat rate to use (Repeat the recurrence 'every x day', or 'on' the day of every month.)
        /// </summary>
        public static readonly DependencyProperty RecurrenceTypeProperty = DependencyProperty.Register(
            "RecurrenceType",
            typeof(DateTimeRangeType),
            typeof(RecurrenceDatesFilter), new PropertyMetadata(DateTimeRangeType.Within, OnPropertyRecurrenceTypeChanged));

        /// <summary>
        /// Used to determined if the rate unit should be hidden.
        /// </summary>
        public static readonly DependencyProperty IsMonthlyOrYearlyRecurrenceProperty = DependencyProperty.Register(
            "IsMonthlyOrYearlyRecurrence",
            typeof(bool),
            typeof(RecurrenceDatesFilter));

        #endregion

        /// <summary>
        /// Time-of-day bounds for a whole day, 00:00:00 to 23:59:59, used when no specific time
        /// range is chosen; only the time part matters, so the date is the minimum 1/1/0001.
        /// </summary>
        private readonly DateTime m_beginningOfDay = new DateTime(1, 1, 1, 0, 0, 0);
        private readonly DateTime m_endOfDay = new DateTime(1, 1, 1, 23, 59, 59);

        /// <summary>
        /// Polls ValidateState while the filter is visible on its report; created in the
        /// constructor, switched on and off by ToggleRecurrenceDateTimer, and disposed in Dispose.
        /// </summary>
        private readonly ITimer m_computedRecurrenceTimer;
        /// <summary>
        /// The one criteria object every change handler writes into and RefreshValue hands out as
        /// Value; it stays null until InitializeValue runs.
        /// </summary>
        private RecurrenceDatesCriteria m_criteria;
        /// <summary>
        /// Sibling date/time filter located in OnReportFiltersBuilt; while it is null,
        /// ValidateState skips the recurrence computation and the timer stays off.
        /// </summary>
        private DateTimeFilter m_dateTimeFilter;
        /// <summary>
        /// The owning report filter, set in SetParameters; its Report is compared with the active
        /// page's report to decide whether the timer runs.
        /// </summary>
        private LprReportFilter m_reportFilter;
        /// <summary>
        /// The user's selected time zone, falling back to the local one; used to construct new
        /// criteria and to show computed ranges in that zone.
        /// </summary>
        private TimeZoneInfo m_timeZoneInfo;

        #region Dependency Properties

        /// <summary>
        /// List of computed recurrence dates.
        /// </summary>
        public ObservableCollection<string> ComputedRecurrenceDates
        {
            get { return (ObservableCollection<string>)GetValue(ComputedRecurrenceDatesProperty); }
            set { SetValue(ComputedRecurrenceDatesProperty, value); }
        }
        
        /// <summary>
        /// Option to filter out common license plate reads.
        /// </summary>
        public bool FilterCommonPlates
        {
            get { return (bool)GetValue(FilterCommonPlatesProperty); }
            set { SetValue(FilterCommonPlatesProperty, value); }
        }

        /// <summary>
        /// Used to determine if it is a monthly or yearly recurrence.
        /// </summary>
        public bool IsMonthlyOrYearlyRecurrence
        {
            get { return (bool)GetValue(IsMonthlyOrYearlyRecurrenceProperty); }
            set { SetValue(IsMonthlyOrYearlyRecurrenceProperty, value); }
        }

        /// <summary>
        /// Indicates if a the user has specified a time range.
        /// </summary>
        public bool IsSpecificTimeRange
        {
            get { return (bool)GetValue(IsSpecificTimeRangeProperty); }
            set { SetValue(IsSpecificTimeRangeProperty, value); }
        }

        /// <summary>
        /// The available values for the repeat rate DurationUnit.
        /// </summary>
        public ObservableCollection<DurationUnit> RecurrenceDateTypesItemSource
        {
            get { return (ObservableCollection<DurationUnit>)GetValue(RecurrenceDateTypesItemSourceProperty); }
            set { SetValue(RecurrenceDateTypesItemSourceProperty, value); }
        }

        /// <summary>
        /// This designates the <see cref="DurationUnit"/> used to compute the recurrence dates.
        /// </summary>
        public DurationUnit RecurrenceUnitType
        {
            get { return (DurationUnit)GetValue(RecurrenceUnitTypeProperty); }
            set { SetValue(RecurrenceUnitTypeProperty, value); }
        }

        /// <summary>
        /// The 'repeat every x days/weeks/months..".
        /// </summary>
        public int RepeatRate
        {
            get { return (int)GetValue(RepeatRateProperty); }
            set { SetValue(RepeatRateProperty, value); }
        }

        /// <summary>
        /// The time of day from which the time range begins from.
        /// </summary>
        public DateTime TimeFrom
        {
            get { return (DateTime)GetValue(TimeFromProperty); }
            set { SetValue(TimeFromProperty, value); }
        }

        /// <summary>
        /// The time of day at which the time range ends.
        /// </summary>
        public DateTime TimeTo
        {
            get { return (DateTime)GetValue(TimeToProperty); }
            set { SetValue(TimeToProperty, value); }
        }

        /// <summary>
        /// Day used when recurrence occurs on the day of the month.
        /// </summary>
        public int OnDayNumber
        {
            get { return (int)GetValue(OnDayNumberProperty); }
            set { SetValue(OnDayNumberProperty, value); }
        }

        /// <summary>
        /// Weekday used when recurrence occurs on the first/second etc. of that day.
        /// </summary>
        public DayOrdinal OnTheOrdinal
        {
            get { return (DayOrdinal)GetValue(OnTheOrdinalProperty); }
            set { SetValue(OnTheOrdinalProperty, value); }
        }

        /// <summary>
        /// Day of the week to use when recurrence occurs on the first/second etc. of that day.
        /// </summary>
        public WeekDays OnTheWeekDay
        {
            get { return (WeekDays)GetValue(OnTheWeekDayProperty); }
            set { SetValue(OnTheWeekDayProperty, value); }
        }

        /// <summary>
        /// Month to use when recurrence occurs on a specific month of the year.
        /// </summary>
        public Month OfMonth
        {
            get { return (Month)GetValue(OfMonthProperty); }
            set { SetValue(OfMonthProperty, value); }
        }

        /// <summary>
        /// The type of recurrence ('repeat every x' or 'on' occurs on a specific day).
        /// </summary>
        public DateTimeRangeType RecurrenceType
        {
            get { return (DateTimeRangeType)GetValue(RecurrenceTypeProperty); }
            set { SetValue(RecurrenceTypeProperty, value); }
        }

        #endregion

        /// <summary>
        /// Fills the unit choices and prepares the polling timer; no criteria exists yet at this
        /// point.
        /// </summary>
        public RecurrenceDatesFilter()
        {
            InitializeComponent();

            // Enum.GetValues yields every DurationUnit, so the unit picker offers all of them.
            // Assigning a new collection gives this instance its own list instead of the single
            // default instance that the property metadata shares between all controls.
            RecurrenceDateTypesItemSource = new ObservableCollection<DurationUnit>(((DurationUnit[])Enum.GetValues(typeof(DurationUnit))).Cast<DurationUnit>().ToList());
            
            // Because the computed recurrence dates is dependant on 
            // two very different pages we need a timer that will trigger the validation
            m_computedRecurrenceTimer = TimeProvider.Current.GetNewTimer();
            m_computedRecurrenceTimer.AutoReset = true;
            // 10000 ms is ten seconds; with AutoReset true the Elapsed event keeps firing at that
            // pace for as long as the timer is enabled.
            m_computedRecurrenceTimer.Interval = 10000.0;
            m_computedRecurrenceTimer.Elapsed += ComputedRecurrenceTimerElapsed;
            // Starts off; only ToggleRecurrenceDateTimer turns it on once the page, expansion and
            // sibling range conditions hold.
            m_computedRecurrenceTimer.Enabled = false;
        }

        /// <summary>
        /// Runs on every tick while enabled. ValidateState wraps its UI work in
        /// Dispatcher.SafeInvoke, which is what allows it to be called from this timer callback.
        /// </summary>
        private void ComputedRecurrenceTimerElapsed(object sender, ElapsedEventArgs e)
        {
            ValidateState();
        }

        /// <summary>
        /// Detaches from the report filter, the sibling date filter and the active monitor so those
        /// longer-lived objects no longer hold or call this control, then stops the timer.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (m_reportFilter != null)
            {
                m_reportFilter.FiltersBuilt -= OnReportFiltersBuilt;
            }

            if (m_dateTimeFilter != null)
            {
                m_dateTimeFilter.ValueChanged -= OnDateTimeFilterValueChanged;
            }

            if (Workspace.ActiveMonitor != null)
            {
                Workspace.ActiveMonitor.ActivePageChanged -= OnActivePageChanged;
            }

            // The handler is removed before disposing so a tick already queued cannot call back
            // into a disposed control.
            m_computedRecurrenceTimer.Elapsed -= ComputedRecurrenceTimerElapsed;
            m_computedRecurrenceTimer.Dispose();

            base.Dispose(disposing);
        }

        #region Event handlers

        /// <summary>
        /// Shared Checked handler for the seven weekday boxes: the sender's Name selects the day
        /// added to the criteria, so these strings must match the names given in XAML. A name
        /// outside the list changes nothing but still revalidates.
        /// </summary>
        protected void HandleCheckedWeekday(object sender, RoutedEventArgs e)
        {
            switch ((sender as CheckBox).Name)
            {
                case "m_chkWeeklySun":
                    m_criteria.WeekDays.Add(WeekDays.Sunday);
                    break;
                case "m_chkWeeklyMon":
                    m_criteria.WeekDays.Add(WeekDays.Monday);
                    break;
                case "m_chkWeeklyTue":
                    m_criteria.WeekDays.Add(WeekDays.Tuesday);
                    break;
                case "m_chkWeeklyWed":
                    m_criteria.WeekDays.Add(WeekDays.Wednesday);
                    break;
                case "m_chkWeeklyThu":
                    m_criteria.WeekDays.Add(WeekDays.Thursday);
                    break;
                case "m_chkWeeklyFri":
                    m_criteria.WeekDays.Add(WeekDays.Friday);
                    break;
                case "m_chkWeeklySat":
                    m_criteria.WeekDays.Add(WeekDays.Saturday);
                    break;
            }

            ValidateState();
        }

        /// <summary>
        /// Mirror of HandleCheckedWeekday: the box's Name selects the day removed from the
        /// criteria, then the computed dates are rebuilt.
        /// </summary>
        protected void HandleUncheckedWeekday(object sender, RoutedEventArgs e)
        {
            switch ((sender as CheckBox).Name)
            {
                case "m_chkWeeklySun":
                    m_criteria.WeekDays.Remove(WeekDays.Sunday);
                    break;
                case "m_chkWeeklyMon":
                    m_criteria.WeekDays.Remove(WeekDays.Monday);
                    break;
                case "m_chkWeeklyTue":
                    m_criteria.WeekDays.Remove(WeekDays.Tuesday);
                    break;
                case "m_chkWeeklyWed":
                    m_criteria.WeekDays.Remove(WeekDays.Wednesday);
                    break;
                case "m_chkWeeklyThu":
                    m_criteria.WeekDays.Remove(WeekDays.Thursday);
                    break;
                case "m_chkWeeklyFri":
                    m_criteria.WeekDays.Remove(WeekDays.Friday);
                    break;
                case "m_chkWeeklySat":
                    m_criteria.WeekDays.Remove(WeekDays.Saturday);
                    break;
            }

            ValidateState();
        }

        /// <summary>
        /// Re-evaluates the timer for the page that just became active; leaving this report's page
        /// turns polling off.
        /// </summary>
        private void OnActivePageChanged(object sender, Lantedor.Workspace.Monitors.ActivePageChangedEventArgs e)
        {
            ToggleRecurrenceDateTimer(e.NewPage);
        }

        /// <summary>
        /// A new date range may switch between absolute and not absolute, so the timer is
        /// re-evaluated first, then the dates are recomputed at once instead of waiting for the
        /// next tick.
        /// </summary>
        private void OnDateTimeFilterValueChanged(object sender, EventArgs e)
        {
            ToggleRecurrenceDateTimer(Workspace.ActiveMonitor.ActivePage);
            ValidateState();
        }

        /// <summary>
        /// Runs once the report's filter controls exist, which is the first point where the sibling
        /// DateTimeFilter can be found; the work is synchronous, so a completed task is returned.
        /// </summary>
        private Task OnReportFiltersBuilt(object sender, EventArgs e)
        {
            // Validate against the time range filter so that we can see if the repeated weekdays fall with the specified time range
            m_dateTimeFilter = m_reportFilter.FilterControls.FirstOrDefault(x => x is DateTimeFilter) as DateTimeFilter;
            
            // When it changes we want to re-validate
            if (m_dateTimeFilter != null)
            {
                m_dateTimeFilter.ValueChanged += OnDateTimeFilterValueChanged;
            }

            return Task.CompletedTask;
        }

        #endregion
        
        #region Override methods

        /// <summary>
        /// Hooks page switches on the active monitor so polling follows which page is shown;
        /// Dispose removes this handler.
        /// </summary>
        public override void Initialize(IWorkspace workspace)
        {
            base.Initialize(workspace);

            Workspace.ActiveMonitor.ActivePageChanged += OnActivePageChanged;
        }

        /// <summary>
        /// Detaching from any earlier report filter before attaching keeps repeated calls from
        /// stacking FiltersBuilt handlers. The cast requires ReportFilter to be an LprReportFilter
        /// and throws otherwise.
        /// </summary>
        public override void SetParameters(params object[] objParams)
        {
            base.SetParameters(objParams);

            if (m_reportFilter != null)
            {
                m_reportFilter.FiltersBuilt -= OnReportFiltersBuilt;
            }

            m_reportFilter = (LprReportFilter)ReportFilter;
            m_reportFilter.FiltersBuilt += OnReportFiltersBuilt;
        }

        /// <summary>
        /// Adopts or creates the criteria, then pushes its fields into the dependency properties.
        /// m_criteria is assigned before the properties are set because each property callback
        /// writes back into it. If Value is neither null nor a RecurrenceDatesCriteria, m_criteria
        /// is left as it was.
        /// </summary>
        protected override void InitializeValue()
        {
            base.InitializeValue();

            // Chosen before the criteria is built because the criteria constructor and the later
            // display of computed dates both use this zone.
            m_timeZoneInfo = Proxy.EntityManager.CurrentUser.SelectedTimeZone ?? TimeZoneInfo.Local;
            if (Value == null)
            {
                // A fresh criteria covers the whole day, repeats every 1 unit on day 1, and takes
                // RecurrenceType from the property, which defaults to Within.
                m_criteria = new RecurrenceDatesCriteria(m_timeZoneInfo)
                {
                    TimeFrom = m_beginningOfDay,
                    TimeTo = m_endOfDay,
                    RecurrenceType = RecurrenceType,
                    RepeatRate = 1,
                    OnDayNumber = 1
                };
            }

            if (Value is RecurrenceDatesCriteria criteria)
            {
                m_criteria = criteria;
                FilterCommonPlates = m_criteria.FilterCommonPlates;

                // Times are copied only for a stored specific range. TimeFrom and TimeTo are set
                // before IsSpecificTimeRange, whose callback then copies both into the criteria
                // again and marks it as specific.
                if (m_criteria.IsSpecificTime)
                {
                    TimeFrom = m_criteria.TimeFrom;
                    TimeTo = m_criteria.TimeTo;
                    IsSpecificTimeRange = true;
                }

                OfMonth = m_criteria.OfMonth;
                OnDayNumber = m_criteria.OnDayNumber;
                OnTheOrdinal = m_criteria.OnTheOrdinal;
                OnTheWeekDay = m_criteria.OnTheWeekDay;
                RecurrenceUnitType = m_criteria.RecurrenceUnitType;
                // Set directly because RecurrenceUnitType's callback, which also computes this,
                // runs only when the value actually changes; e.g. a stored Day over the Day
                // default raises no callback.
                IsMonthlyOrYearlyRecurrence = RecurrenceUnitType == DurationUnit.Month || RecurrenceUnitType == DurationUnit.Year;
                RecurrenceType = m_criteria.RecurrenceType;
                RepeatRate = m_criteria.RepeatRate;

                // Ticking the boxes raises their Checked handlers, which also add each day to the
                // criteria and revalidate.
                CheckWeekDays(m_criteria.WeekDays);
            }

            // Runs for both new and adopted criteria so the computed date list and validity match
            // the loaded value.
            ValidateState();
        }

        protected void OnFilterCommonPlatesChanged()
        {
            m_criteria.FilterCommonPlates = FilterCommonPlates;
        }

        /// <summary>
        /// Workspace or its monitor may not be set yet when expansion changes, hence the null
        /// checks; a null page turns the timer off.
        /// </summary>
        protected override void OnIsExpandedChanged()
        {
            ToggleRecurrenceDateTimer(Workspace?.ActiveMonitor?.ActivePage);
        }

        /// <summary>
        /// Turning the specific range off resets only the criteria to 00:00:00–23:59:59; the
        /// TimeFrom and TimeTo properties keep their values, so turning it back on restores the
        /// user's earlier times.
        /// </summary>
        protected void OnIsSpecificTimeRangeChanged()
        {
            if (IsSpecificTimeRange)
            {
                m_criteria.TimeFrom = TimeFrom;
                m_criteria.TimeTo = TimeTo;
            }
            else
            {
                m_criteria.TimeFrom = m_beginningOfDay;
                m_criteria.TimeTo = m_endOfDay;
            }

            m_criteria.IsSpecificTime = IsSpecificTimeRange;
            OnValueChanged();
        }

        protected void OnOfMonthChanged()
        {
            m_criteria.OfMonth = OfMonth;
            OnValueChanged();
        }

        protected void OnOnDayChanged()
        {
            m_criteria.OnDayNumber = OnDayNumber;
            OnValueChanged();
        }

        protected void OnOnDayOrdinalChanged()
        {
            m_criteria.OnTheOrdinal = OnTheOrdinal;
            OnValueChanged();
        }

        protected void OnOnTheWeekDayChanged()
        {
            m_criteria.OnTheWeekDay = OnTheWeekDay;
            OnValueChanged();
        }

        /// <summary>
        /// Month or Year sets IsMonthlyOrYearlyRecurrence true; Day or Week sets it false.
        /// </summary>
        protected void OnRecurrenceDateTypeChanged()
        {
            m_criteria.RecurrenceUnitType = RecurrenceUnitType;
            IsMonthlyOrYearlyRecurrence = RecurrenceUnitType == DurationUnit.Month || RecurrenceUnitType == DurationUnit.Year;
            OnValueChanged();
        }
        
        protected void OnRecurrenceTypeChanged()
        {
            m_criteria.RecurrenceType = RecurrenceType;
            OnValueChanged();
        }

        protected void OnRepeatRateChanged()
        {
            m_criteria.RepeatRate = RepeatRate;
            OnValueChanged();
        }

        protected void OnTimeFromChanged()
        {
            m_criteria.TimeFrom = TimeFrom;
            OnValueChanged();
        }

        protected void OnTimeToChanged()
        {
            m_criteria.TimeTo = TimeTo;
            OnValueChanged();
        }

        /// <summary>
        /// Value is always reset to the same m_criteria instance, so the object the handlers mutate
        /// is the one the report reads.
        /// </summary>
        protected override void RefreshValue()
        {
            base.RefreshValue();

            // The value is always the criteria.
            Value = m_criteria;
        }

        /// <summary>
        /// The summary is cleared when the filter isn't applied, there is no proxy or value, the
        /// value isn't a RecurrenceDatesCriteria, or the criteria yields an empty summary;
        /// otherwise its first entry is shown.
        /// </summary>
        protected override void UpdateSummary()
        {
            if (!IsApplied || Proxy == null || Value == null)
            {
                Summary = null;
                return;
            }

            if (!(Value is RecurrenceDatesCriteria criteria))
            {
                Summary = null;
                return;
            }
            
            CriteriaSummary value = criteria.GetSummary(Proxy);

            if (value.Count <= 0)
            {
                Summary = null;
                return;
            }

            Summary = value.Values.FirstOrDefault();
        }

        /// <summary>
        /// The first dispatcher call runs base validation and reads the sibling filter on the UI
        /// thread, handing the flattened range out through the captured dateRange; the null check
        /// after it relies on that call having run before returning. The recurrence computation
        /// runs outside the dispatcher, and a second call rebuilds the UI lists.
        /// </summary>
        protected override void ValidateState()
        {
            DataRange<DateTime> dateRange = null;
            
            // Find parent date/time range filter values
            Dispatcher.SafeInvoke(() =>
            {
                base.ValidateState();
                // With no sibling date filter there is no range to test, so base validation is the
                // only check made.
                if (m_dateTimeFilter == null)
                {
                    return;
                }

                // The sibling's Value is expected to be a DateTimeCriteria, and this cast throws
                // if it holds another type. FlattenTime turns it into a concrete start/end range.
                var dateTimeFilterValue = (DateTimeCriteria) m_dateTimeFilter.Value;
                dateRange = DateTimeCriteria.FlattenTime(Proxy, dateTimeFilterValue);
            });

            // Without a range the date list, warnings and IsStateValid are left as they were.
            if (dateRange == null)
            {
                return;
            }

            // Validate at least one recurrence date has been computed
            var computedDates = m_criteria.ComputeRecurrenceDates(dateRange);

            // Both lists are emptied and refilled on every run, so repeated ticks every ten
            // seconds replace the entries instead of appending to them.
            Dispatcher.SafeInvoke(() =>
            {
                ComputedRecurrenceDates.Clear();
                Warnings.Clear();

                // Valid only when at least one recurrence falls inside the sibling range; zero
                // dates marks the filter invalid and adds a localized warning under this filter's
                // title.
                IsStateValid = computedDates.Count > 0;
                if (!IsStateValid)
                {
                    Warnings.Add(new Warning(Title, TLanguage.GetString(4569), true));
                }

                foreach (var dateTimeRange in computedDates)
                {
                    // Converts each computed range to the user's selected zone before display,
                    // e.g. a range stored in another zone is shown in the user's local hours.
                    var startTime = dateTimeRange.StartTime.ToLocalTime(m_timeZoneInfo);
                    var endTime = dateTimeRange.EndTime.ToLocalTime(m_timeZoneInfo);
                    // The localized pattern receives the start as argument 0 and the end as
                    // argument 1.
                    ComputedRecurrenceDates.Add(string.Format(TLanguage.GetString(7328), startTime, endTime));
                }
            });

        }
        
        #endregion

        #region Property changed

        /// <summary>
        /// WPF property callbacks are static; this one and the ones below each check that the
        /// sender is a RecurrenceDatesFilter and forward to its instance handler, which updates
        /// m_criteria.
        /// </summary>
        private static void OnFilterCommonPlatesChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is RecurrenceDatesFilter filter)
            {
                filter.OnFilterCommonPlatesChanged();
            }
        }

        private static void OnPropertyIsSpecificTimeRangeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is RecurrenceDatesFilter filter)
            {
                filter.OnIsSpecificTimeRangeChanged();
            }
        }

        private static void OnPropertyOfMonthChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is RecurrenceDatesFilter filter)
            {
                filter.OnOfMonthChanged();
            }
        }

        private static void OnPropertyOnDayNumberChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is RecurrenceDatesFilter filter)
            {
                filter.OnOnDayChanged();
            }

        }

        private static void OnPropertyOnTheOrdinalChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is RecurrenceDatesFilter filter)
            {
                filter.OnOnDayOrdinalChanged();
            }
        }

        private static void OnPropertyOnTheWeekDayChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is RecurrenceDatesFilter filter)
            {
                filter.OnOnTheWeekDayChanged();
            }
        }

        private static void OnPropertyRecurrenceDateTypeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is RecurrenceDatesFilter filter)
            {
                filter.OnRecurrenceDateTypeChanged();
            }
        }

        private static void OnPropertyRecurrenceTypeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is RecurrenceDatesFilter filter)
            {
                filter.OnRecurrenceTypeChanged();
            }
        }

        private static void OnPropertyRepeatRateChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is RecurrenceDatesFilter filter)
            {
                filter.OnRepeatRateChanged();
            }
        }

        private static void OnPropertyTimeFromChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is RecurrenceDatesFilter filter)
            {
                filter.OnTimeFromChanged();
            }
        }

        private static void OnPropertyTimeToChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is RecurrenceDatesFilter filter)
            {
                filter.OnTimeToChanged();
            }
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Only ticks boxes: a day missing from the list leaves its box as it is. Each box that
        /// goes from unchecked to checked raises Checked and so runs HandleCheckedWeekday; a box
        /// already checked raises nothing.
        /// </summary>
        private void CheckWeekDays(IEnumerable<WeekDays> weekDays)
        {
            // Check active buttons
            foreach (WeekDays day in weekDays)
            {
                switch (day)
                {
                    case WeekDays.Sunday:
                        m_chkWeeklySun.IsChecked = true;
                        break;
                    case WeekDays.Monday:
                        m_chkWeeklyMon.IsChecked = true;
                        break;
                    case WeekDays.Tuesday:
                        m_chkWeeklyTue.IsChecked = true;
                        break;
                    case WeekDays.Wednesday:
                        m_chkWeeklyWed.IsChecked = true;
                        break;
                    case WeekDays.Thursday:
                        m_chkWeeklyThu.IsChecked = true;
                        break;
                    case WeekDays.Friday:
                        m_chkWeeklyFri.IsChecked = true;
                        break;
                    case WeekDays.Saturday:
                        m_chkWeeklySat.IsChecked = true;
                        break;
                }
            }
        }

        /// <summary>
        /// Polls only when the given page is a report page for this filter's own report, the filter
        /// is expanded, and the sibling criteria exists and is not absolute. Changes to an absolute
        /// range arrive only through ValueChanged, which already revalidates. Every other case,
        /// such as another page being active or the filter being collapsed, stops the timer.
        /// </summary>
        private void ToggleRecurrenceDateTimer(IPage page)
        {
            if (page is IReportPage reportPage && reportPage.Report == m_reportFilter?.Report && IsExpanded)
            {
                var dateTimeFilterCriteria = m_dateTimeFilter?.Value as DateTimeCriteria;
                if (dateTimeFilterCriteria != null && !dateTimeFilterCriteria.IsAbsolute)
                {
                    m_computedRecurrenceTimer.Enabled = true;
                    return;
                }
            }

            m_computedRecurrenceTimer.Enabled = false;
        }

        #endregion
    }
}
