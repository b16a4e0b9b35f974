/*
 * A user control that lets the user pick a recurrence kind and holds the matching schedule object,
 * while showing the main server's current time in that server's time zone. Changing ScheduleType
 * replaces Schedule with a fresh default schedule of that kind. Replacing Schedule moves the
 * PropertyChanged subscription from the old schedule to the new one. Type changes, schedule
 * replacement and property edits on the current schedule all raise Modified. A DispatcherTimer
 * started in the constructor refreshes LocalTimeWarning every 10 seconds, but a server time
 * appears only after Initialize has supplied a workspace, and Dispose stops the timer.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Diagnostics.Tracing;
using System.Windows;
using System.Windows.Controls;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Platform.Common;
using Lantedor.Sentinel.Common.XmlBusinessObjects.Task;
using Lantedor.Sentinel.Resources;
using Lantedor.Utils;
using Lantedor.Windows.Data.Converters;
using Lantedor.TimeZone;

namespace Lantedor.Platform.Windows.Controls
{
    /// <summary>
    /// Interaction logic for RecurrenceControl.xaml.
    /// </summary>
    public partial class RecurrenceControl : UserControl, IDisposable
    {
        ///////////////////////////////////////////////////////////////////////
        /// DEPENDENCY PROPERTIES
        ///////////////////////////////////////////////////////////////////////
        #region DEPENDENCY PROPERTIES

        public static readonly DependencyProperty LocalTimeWarningProperty =
            DependencyProperty.Register(nameof(LocalTimeWarning), typeof(string), typeof(RecurrenceControl), new PropertyMetadata());

        /// <summary>
        /// A new value runs OnPropertyScheduleChanged, which rewires the PropertyChanged handler
        /// and raises Modified.
        /// </summary>
        public static readonly DependencyProperty ScheduleProperty =
            DependencyProperty.Register(nameof(Schedule), typeof(ScheduleBase), typeof(RecurrenceControl), new PropertyMetadata(null, OnPropertyScheduleChanged));

        /// <summary>
        /// Defaults to OneShot. WPF invokes the callback only when the value actually changes, so
        /// setting the same type again keeps the current schedule.
        /// </summary>
        public static readonly DependencyProperty ScheduleTypeProperty =
            DependencyProperty.Register(nameof(ScheduleType), typeof(EScheduleType), typeof(RecurrenceControl), new PropertyMetadata(EScheduleType.OneShot, OnPropertyScheduleTypeChanged));

        #endregion

        ///////////////////////////////////////////////////////////////////////
        /// PUBLIC PROPERTIES
        ///////////////////////////////////////////////////////////////////////
        #region PUBLIC PROPERTIES

        public string LocalTimeWarning
        {
            get => (string)GetValue(LocalTimeWarningProperty);
            // Written only by UpdateServerTime.
            private set => SetValue(LocalTimeWarningProperty, value);
        }

        public ScheduleBase Schedule
        {
            get => (ScheduleBase)GetValue(ScheduleProperty);
            set => SetValue(ScheduleProperty, value);
        }

        public EScheduleType ScheduleType
        {
            get => (EScheduleType)GetValue(ScheduleTypeProperty);
            set => SetValue(ScheduleTypeProperty, value);
        }

        /// <summary>
        /// Returns the list built in the constructor itself, not a copy.
        /// </summary>
        public IList<EScheduleType> ScheduleTypes => m_scheduleTypes;

        #endregion

        ///////////////////////////////////////////////////////////////////////
        /// PUBLIC EVENTS
        ///////////////////////////////////////////////////////////////////////
        #region PUBLIC EVENTS

        public event EventHandler? Modified;

        #endregion

        ///////////////////////////////////////////////////////////////////////
        /// PRIVATE FIELDS
        ///////////////////////////////////////////////////////////////////////
        #region PRIVATE FIELDS

        private IWorkspace? m_workspace;
        /// <summary>
        /// Created and started in the constructor and stopped only in Dispose, so the refresh keeps
        /// running until Dispose is called.
        /// </summary>
        private readonly System.Windows.Threading.DispatcherTimer m_timerUpdateTime;
        private readonly List<EScheduleType> m_scheduleTypes = new();
        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="RecurrenceControl"/> class.
        /// </summary>
        public RecurrenceControl()
        {
            // Fills ScheduleTypes in enum declaration order. It leaves out Unknown, and leaves out
            // Monthly and Yearly while the MonthlyAndYearlyScheduledTasks flag is off. The flag is
            // read only here, so the list reflects its value at construction.
            foreach (EScheduleType e in Enum.GetValues(typeof(EScheduleType)))
            {
                if (e == EScheduleType.Unknown)
                {
                    continue;
                }

                if (!Platform.Common.PlatformFeatureFlags.ScheduledTasksFlags.Instance.MonthlyAndYearlyScheduledTasks &&
                    (e == EScheduleType.Monthly || e == EScheduleType.Yearly))
                {
                    continue;
                }

                m_scheduleTypes.Add(e);
            }

            // The location of time will not update realtime so we try
            // to update it every 10 seconds.
            OnScheduleTypeChanged();
            // The call just above runs with the default OneShot type, so each new control starts
            // with a one-shot schedule one day from now. Passing the handler to this constructor
            // attaches it to Tick, and the ticks run on this control's Dispatcher.
            m_timerUpdateTime = new System.Windows.Threading.DispatcherTimer(
                TimeSpan.FromSeconds(10),
                System.Windows.Threading.DispatcherPriority.Normal,
                OnTimerUpdateTimeTick,
                Dispatcher);

            m_timerUpdateTime.Start();
            InitializeComponent();
        }

        #region PUBLIC METHODS

        /// <summary>
        /// Stores the workspace used to reach the main server, then refreshes the time text at once
        /// instead of waiting up to 10 seconds for the next tick.
        /// </summary>
        public void Initialize(IWorkspace workspace)
        {
            m_workspace = workspace;
            UpdateServerTime();
        }
        #endregion

        #region PRIVATE METHODS

        /// <summary>
        /// Together with UnsubscribeScheduleEvents, this ensures only the current schedule raises
        /// Modified through PropertyChanged. A null schedule is ignored.
        /// </summary>
        private void SubscribeScheduleEvents(ScheduleBase? schedule)
        {
            if (schedule != null)
            {
                schedule.PropertyChanged += OnSchedulePropertyChanged;
            }
        }

        private void UnsubscribeScheduleEvents(ScheduleBase? schedule)
        {
            if (schedule != null)
            {
                schedule.PropertyChanged -= OnSchedulePropertyChanged;
            }
        }

        [SuppressMessage("Design", "CA1062:Validate arguments of public methods", Justification = "SS-6473")]
        private void OnScheduleChanged()
        {
            RaiseModified();
        }

        [SuppressMessage("Design", "CA1062:Validate arguments of public methods", Justification = "SS-6473")]
        private void OnScheduleTypeChanged()
        {
            // Each branch builds a new default schedule, so the previous schedule's settings are
            // dropped. Daily, Weekly, Monthly and Yearly take the current local time cut to whole
            // seconds. For example, at 14:05:37.8 on the 31st, Monthly gets 14:05:37 and day 31.
            if (ScheduleType == EScheduleType.OneShot)
            {
                Schedule = new OneShotSchedule(DateTime.Now.AddDays(1));
            }
            else if (ScheduleType == EScheduleType.OnStartup)
            {
                Schedule = new OnStartupSchedule();
            }
            else if (ScheduleType == EScheduleType.ByMinute)
            {
                Schedule = new ByMinuteSchedule();
            }
            else if (ScheduleType == EScheduleType.Hourly)
            {
                Schedule = new HourlySchedule();
            }
            else if (ScheduleType == EScheduleType.Daily)
            {
                var now = DateTime.Now;
                var nowTimeSpan = new TimeSpan(now.Hour, now.Minute, now.Second);
                Schedule = new DailySchedule(nowTimeSpan);
            }
            else if (ScheduleType == EScheduleType.Weekly)
            {
                var now = DateTime.Now;
                var nowTimeSpan = new TimeSpan(now.Hour, now.Minute, now.Second);
                Schedule = new WeeklySchedule(nowTimeSpan);
            }
            else if (ScheduleType == EScheduleType.Monthly)
            {
                var now = DateTime.Now;
                var nowTimeSpan = new TimeSpan(now.Hour, now.Minute, now.Second);
                Schedule = new MonthlySchedule(nowTimeSpan, now.Day);
            }
            else if (ScheduleType == EScheduleType.Yearly)
            {
                var now = DateTime.Now;
                var nowTimeSpan = new TimeSpan(now.Hour, now.Minute, now.Second);
                Schedule = new YearlySchedule(nowTimeSpan, now.Day, now.Month);
            }
            else if (ScheduleType == EScheduleType.Interval)
            {
                // Interval defaults to one minute (0 days, 0 hours, 1 minute, 0 seconds).
                var interval = new TimeSpan(0, 0, 1, 0);
                Schedule = new IntervalSchedule(interval);
            }

            // Assigning Schedule above already raised Modified through OnPropertyScheduleChanged,
            // so a type change raises it twice. A type with no branch keeps the old schedule but
            // still raises it here.
            RaiseModified();
        }

        private void RaiseModified()
        {
            Modified?.Invoke(this, EventArgs.Empty);
        }

        private void UpdateServerTime()
        {
            var nowUtc = DateTime.UtcNow;
            // If there is no workspace, main server or server time zone, timeStr stays null.
            // Interpolation renders null as empty, leaving the resource text followed by a space.
            string timeStr = null!;

            var server = m_workspace?.Proxy.EntityManager.MainServer;
            if (server != null)
            {
                var timeZoneInfo = server.TimeZone;
                if (timeZoneInfo != null)
                {
                    // Converts the current UTC time into the server's zone and takes the zone
                    // abbreviation for that local moment.
                    var localTime = nowUtc.ToLocalTime(timeZoneInfo);
                    var abbreviation = TLanguage.GetTimeZoneAbbreviation(timeZoneInfo, localTime);
                    timeStr = $"{localTime.ToShortDateString()} {localTime.ToShortTimeString()} {abbreviation}";
                }
            }

            LocalTimeWarning = $"{TLanguage.GetString(4106)} {timeStr}";
        }

        private static void OnPropertyScheduleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is RecurrenceControl recurrenceControl)
            {
                // The old schedule is unsubscribed first so it stops raising Modified once
                // replaced. Modified fires between the two steps, and null old or new values are
                // skipped by the helpers.
                recurrenceControl.UnsubscribeScheduleEvents(e.OldValue as ScheduleBase);
                recurrenceControl.OnScheduleChanged();
                recurrenceControl.SubscribeScheduleEvents(e.NewValue as ScheduleBase);
            }
        }

        private static void OnPropertyScheduleTypeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as RecurrenceControl)?.OnScheduleTypeChanged();
        }

        /// <summary>
        /// Any property change on the current schedule counts as a modification, whatever the
        /// property name.
        /// </summary>
        private void OnSchedulePropertyChanged(object? sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            RaiseModified();
        }

        /// <summary>
        /// Runs on the control's Dispatcher, so it can set the LocalTimeWarning dependency property
        /// directly.
        /// </summary>
        private void OnTimerUpdateTimeTick(object? sender, EventArgs e)
        {
            UpdateServerTime();
        }

        #endregion

        /// <summary>
        /// Releases resources used by the <see cref="T:System.Windows.Controls.UserControl"/> control.
        /// </summary>
        public void Dispose()
        {
            // Stopping the timer and detaching the handler added by its constructor ends the
            // periodic calls into this control.
            m_timerUpdateTime.Stop();
            m_timerUpdateTime.Tick -= OnTimerUpdateTimeTick;
        }
    }
}
