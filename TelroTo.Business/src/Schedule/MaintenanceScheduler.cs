/*
 * Keeps a weekly maintenance run, a recurring check for updates 15 minutes before it, an optional
 * one-time check and an optional delayed maintenance on a Quartz scheduler. SetMaintenanceSchedule
 * must run first, because it creates the Quartz scheduler that DelayMaintenance and IsJobScheduled
 * dereference. It shifts the requested time by one minute and derives the checks from that time.
 * _jobDetails mirrors what was scheduled, keyed by job role, and is pruned against Quartz's live
 * job keys before each existence check. InvokeMaintenanceRequested raises MaintenanceRequested
 * only when the firing time falls inside the allowed window; otherwise it logs the skip.
 */
using System;
using System.Collections.Generic;
using Quartz;
using System.Linq;
using System.Threading.Tasks;
using System.IO;
using Quartz.Impl;
using Quartz.Impl.Matchers;
using TelroTo.Business.Model;
using TelroTo.Common.Logging;
using TelroTo.Common.Resources;

namespace TelroTo.Business.Schedule
{
    /// <summary>
    /// Class used to schedule and communicate with MaintenanceSchedulerController for Maintenance settings
    /// </summary>
    public class MaintenanceScheduler : IDisposable
    {
        #region classes and enumerations

        /// <summary>
        /// Local record of one scheduled job: its Quartz job and trigger keys, the weekday, hour
        /// and minute it was registered for, and the first firing time Quartz reported when the
        /// trigger was added or rescheduled.
        /// </summary>
        internal class JobDetail
        {
            #region auto properties

            public JobKey JobKey { get; set; }

            public WeeklySchedule Schedule { get; set; }

            public TriggerKey TriggerKey { get; set; }

            /// <summary>
            /// Null when RescheduleJob returned no time; readers then fall back to a time computed
            /// from Schedule.
            /// </summary>
            public DateTime? NextExecutionUtc { get; set; }

            #endregion
        }

        /// <summary>
        /// Roles a job can play; _jobDetails holds at most one entry per role.
        /// </summary>
        internal enum JobType
        {
            MaintenanceJob,
            DelayMaintenanceJob,
            CheckForUpdatesJob,
            CheckForUpdatesOnceJob
        }

        #endregion

        #region private members

        private readonly ILoggerHelper _logger;

        private static MaintenanceScheduler _instance;

        /// <summary>
        /// Can still hold entries for jobs Quartz has already removed, such as a fired one-time
        /// job, until ResetJobDetails prunes them; methods that read it directly with ContainsKey
        /// still see those entries.
        /// </summary>
        internal Dictionary<JobType, JobDetail> _jobDetails;
        private IScheduler _quartzScheduler;

        #endregion private members

        #region public properties

        /// <summary>
        /// Created lazily on first access; no factory is passed, so the default LoggerHelper is
        /// used.
        /// </summary>
        public static MaintenanceScheduler Instance => _instance ??= new MaintenanceScheduler();

        #endregion public properties

        #region public events

        /// <summary>
        /// Occurs when check for updates is needed.
        /// </summary>
        public event EventHandler CheckForUpdatesRequested;

        /// <summary>
        /// Occurs when maintenance is needed.
        /// </summary>
        public event EventHandler MaintenanceRequested;

        #endregion public events

        #region constructor

        private MaintenanceScheduler(ILogHelperFactory logHelperFactory = null)
        {
            _jobDetails = new Dictionary<JobType, JobDetail>();
            _logger = logHelperFactory == null ? new LoggerHelper(nameof(MaintenanceScheduler)) : logHelperFactory.CreateLoggerHelper(nameof(MaintenanceScheduler));
        }

        #endregion

        #region destructor

        /// <summary>
        /// Performs releasing of resources
        /// </summary>
        public void Dispose()
        {
            // Shuts the Quartz scheduler down but leaves _jobDetails as it is, unlike
            // StopMaintenanceScheduler.
            StopScheduler();
        }
        #endregion

        #region public methods

        /// <summary>
        /// Ignored while a delayed maintenance is still pending, so a second delay does not stack
        /// on the first. Requires a prior SetMaintenanceSchedule, both for the Quartz scheduler and
        /// for the maintenance entry the delay is counted from.
        /// </summary>
        public void DelayMaintenance(int numberOfHours)
        {
            if (!IsJobScheduled(JobType.DelayMaintenanceJob))
            {
                ScheduleDelayedMaintenance(numberOfHours);
            }
        }

        /// <summary>
        /// Called from CheckForUpdatesJob on the thread Quartz runs the job on; does nothing when
        /// there are no subscribers.
        /// </summary>
        internal void InvokeCheckForUpdatesNeeded()
        {
            if (CheckForUpdatesRequested != null)
            {
                CheckForUpdatesRequested(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Raises MaintenanceRequested only if the firing time fits the window allowed by
        /// IsMaintenanceRespectingSchedule and there is a subscriber. Every other case, including
        /// having no subscribers, logs a skip with the expected time, marked as postponed when a
        /// delayed maintenance is tracked.
        /// </summary>
        internal void InvokeMaintenanceRequested(DateTime actualExecutionUtc)
        {
            if (IsMaintenanceRespectingSchedule(actualExecutionUtc) && MaintenanceRequested != null)
            {
                MaintenanceRequested(this, EventArgs.Empty);
                return;
            }

            DateTime expectedExecutionUtc = GetExpectedExecutionDateUtc(out var isMaintenancePostponed);
            var postponeDebugInfo = isMaintenancePostponed ? " Maintenance was postponed." : "";
            var debugInfo = $"Maintenance will be skipped. Maintenance was invoked without respecting planned schedule (Expected execution time: {expectedExecutionUtc.ToLocalTime()}.{postponeDebugInfo}).";
            _logger.TraceInformation(debugInfo);
        }

        #endregion public methods
        #region quartz scheduler methods
        /// <summary>
        /// Sets the maintenance schedule
        /// </summary>
        public void SetMaintenanceSchedule(WeeklySchedule schedule)
        {
            if (schedule == null)
            {
                throw new ArgumentNullException(nameof(schedule));
            }

            // Checked before anything is scheduled, so a bad time leaves existing triggers
            // untouched.
            if (!IsScheduleTimeValid(schedule))
            {
                throw new InvalidDataException("Invalid schedule time");
            }

            // Must come before IsJobScheduled below, which queries the Quartz scheduler created
            // here.
            InitScheduler();

            // Registers the run one minute after the requested time, rolling the weekday over when
            // needed: Monday 23:59 becomes Tuesday 00:00.
            var newSchedule = AdjustSchedule(schedule, true, null, 1);

            // A repeated call with an equal schedule leaves all triggers untouched; only a changed
            // schedule reschedules maintenance and rederives the check-for-updates jobs.
            if (IsJobScheduled(JobType.MaintenanceJob))
            {
                if (!AreSchedulesEqual(_jobDetails[JobType.MaintenanceJob].Schedule, newSchedule))
                {
                    ModifyRecurrentSchedule(JobType.MaintenanceJob, newSchedule, "MaintenanceTrigger");

                    ScheduleCheckForUpdates();
                }
            }
            else
            {
                // ScheduleCheckForUpdates reads the maintenance entry this call adds, so it has to
                // run afterwards.
                AddRecurrentSchedule<MaintenanceJob>(JobType.MaintenanceJob, newSchedule, "MaintenanceJob", "MaintenanceTrigger");

                ScheduleCheckForUpdates();
            }

            // Triggers added before this point begin firing once the scheduler is started here.
            StartScheduler();
        }

        /// <summary>
        /// Clearing _jobDetails after shutdown makes later IsMaintenanceRespectingSchedule and
        /// GetExpectedExecutionDateUtc calls see no jobs. The next SetMaintenanceSchedule gets a
        /// new Quartz scheduler, because InitScheduler replaces a shut-down one.
        /// </summary>
        public void StopMaintenanceScheduler()
        {
            StopScheduler();
            _jobDetails = new Dictionary<JobType, JobDetail>();
        }
        #endregion
        #region maintenance check

        /// <summary>
        /// The default window is 120 minutes after the maintenance time. When a delay is tracked,
        /// the base moves to the delayed time and the window becomes the gap between the two times
        /// plus 5. For example, maintenance at 02:01 delayed 3 hours gives a base of 05:01 and a
        /// window of 185 minutes. A run at 05:10 then passes, while the regular 02:01 firing is
        /// earlier than the base and is rejected.
        /// </summary>
        public bool IsMaintenanceRespectingSchedule(DateTime actualExecutionDateUtc)
        {
            DateTime maintenanceScheduledExecutionUtc = DateTime.MinValue;
            int minuteDifference = 120;

            // Reads _jobDetails without pruning, so an entry for a job Quartz has already removed
            // still counts here.
            if (_jobDetails.ContainsKey(JobType.MaintenanceJob))
            {
                maintenanceScheduledExecutionUtc = GetJobExepctedExecutionDateUtc(JobType.MaintenanceJob);
            }

            if (_jobDetails.ContainsKey(JobType.DelayMaintenanceJob))
            {
                DateTime delayedMaintenanceExecutionUtc = GetJobExepctedExecutionDateUtc(JobType.DelayMaintenanceJob);

                minuteDifference = (int)Math.Abs(delayedMaintenanceExecutionUtc.Subtract(maintenanceScheduledExecutionUtc).TotalMinutes) + 5;
                maintenanceScheduledExecutionUtc = delayedMaintenanceExecutionUtc;
            }

            //Because the tasks scheduler does not cancel overdue tasks, we are allowing them to
            //execute as long their execution date is between their planned schedule and the planned schedule + 2 hours,
            //or, for a delayed maintenance, + the delay and 5 minutes.
            if (actualExecutionDateUtc.CompareTo(maintenanceScheduledExecutionUtc) >= 0)
            {
                var difference = actualExecutionDateUtc.Subtract(maintenanceScheduledExecutionUtc);

                // Whole minutes are compared after truncation, so 120 minutes and 59 seconds still
                // counts as 120.
                return (int)difference.TotalMinutes <= minuteDifference;
            }
            else
            {
                return false;
            }
        }
        #region private and internal methods

        /// <summary>
        /// The delayed time takes precedence over the regular one; returns DateTime.MinValue when
        /// neither role is tracked.
        /// </summary>
        private DateTime GetExpectedExecutionDateUtc(out bool isMaintenancePostponed)
        {
            var expectedExecutionUtc = DateTime.MinValue;
            isMaintenancePostponed = false;

            if (_jobDetails.ContainsKey(JobType.DelayMaintenanceJob))
            {
                isMaintenancePostponed = true;
                return GetJobExepctedExecutionDateUtc(JobType.DelayMaintenanceJob);
            }

            if (_jobDetails.ContainsKey(JobType.MaintenanceJob))
            {
                return GetJobExepctedExecutionDateUtc(JobType.MaintenanceJob);
            }

            return expectedExecutionUtc;
        }

        /// <summary>
        /// Prefers the time Quartz reported; otherwise uses this week's occurrence from
        /// CalculateScheduleDateUtc, which may already be in the past. Returns DateTime.MinValue
        /// when the role is not tracked.
        /// </summary>
        private DateTime GetJobExepctedExecutionDateUtc(JobType jobType)
        {
            if (_jobDetails.ContainsKey(jobType))
            {
                if (_jobDetails[jobType].NextExecutionUtc != null)
                {
                    return (DateTime)_jobDetails[jobType].NextExecutionUtc;
                }
                else
                {
                    return CalculateScheduleDateUtc(_jobDetails[jobType].Schedule);
                }
            }

            return DateTime.MinValue;
        }

        #endregion
        #endregion maintenance check

        #region schedule creation, modification, etc.

        /// <summary>
        /// The identity is the name alone, so the job lands in Quartz's default group.
        /// </summary>
        private static IJobDetail CreateJobDetail<T>(string jobName) where T : IJob
        {
            return JobBuilder.Create<T>().WithIdentity(jobName).Build();
        }

        /// <summary>
        /// Cron trigger that fires every week on the given weekday, hour and minute, read as UTC.
        /// DoNothing misfire handling drops missed firings and waits for the next weekly time.
        /// StartNow only sets the start bound; the first firing is the next matching cron time.
        /// </summary>
        private static ITrigger CreateWeeklyTrigger(IJobDetail jobDetail, string triggerName, WeeklySchedule schedule)
        {
            return TriggerBuilder.Create()
                                .WithIdentity(triggerName)
                                .WithSchedule(CronScheduleBuilder.WeeklyOnDayAndHourAndMinute(schedule.ScheduleWeekDay, schedule.ScheduleHourUtc, schedule.ScheduleMinutesUtc)
                                                                    .WithMisfireHandlingInstructionDoNothing()
                                                                    .InTimeZone(TimeZoneInfo.Utc))
                                .ForJob(jobDetail)
                                .StartNow()
                                .Build();
        }

        /// <summary>
        /// The weekday is not validated; hour must be 0 to 23 and minute 0 to 59, the ranges the
        /// DateTime constructor in CalculateScheduleDateUtc accepts.
        /// </summary>
        internal static bool IsScheduleTimeValid(WeeklySchedule schedule)
        {
            return !(schedule.ScheduleHourUtc < 0 || schedule.ScheduleHourUtc > 23 ||
                    schedule.ScheduleMinutesUtc < 0 || schedule.ScheduleMinutesUtc > 59);
        }

        #region recurrent schedule

        /// <summary>
        /// Schedules the job and records it under jobType with the first firing time Quartz
        /// returns. Dictionary.Add throws if the role is already tracked, so callers check
        /// IsJobScheduled first.
        /// </summary>
        private void AddRecurrentSchedule<T>(JobType jobType, WeeklySchedule schedule,
            string jobName, string triggerName) where T : IJob
        {
            IJobDetail job = CreateJobDetail<T>(jobName);

            ITrigger trigger = CreateWeeklyTrigger(job, triggerName, schedule);

            // Blocks on the async Quartz call; the returned offset is the trigger's first firing
            // time.
            DateTimeOffset nextExecutionDateOffset = _quartzScheduler.ScheduleJob(job, trigger).GetAwaiter().GetResult();

            _logger.TraceInformation(string.Format(CommonResources.STE_LOG_ADDED_SCHEDULE, nextExecutionDateOffset.ToLocalTime(), jobType));

            _jobDetails.Add(jobType, new JobDetail
            {
                JobKey = job.Key,
                TriggerKey = trigger.Key,
                Schedule = schedule,
                NextExecutionUtc = nextExecutionDateOffset.UtcDateTime
            });
        }

        /// <summary>
        /// Unlike AddRecurrentSchedule, this overwrites any existing entry for the role. The
        /// recorded Schedule keeps only the weekday, hour and minute of the one-off date, for code
        /// that falls back to it.
        /// </summary>
        private void AddOneTimeJob<T>(JobType jobType, DateTime jobDateTimeUtc, string jobName, string triggerName) where T : IJob
        {
            IJobDetail job = CreateJobDetail<T>(jobName);

            ITrigger trigger = CreateOneTimeTrigger(jobDateTimeUtc, job, triggerName);

            DateTimeOffset nextExecutionDateOffset = _quartzScheduler.ScheduleJob(job, trigger).GetAwaiter().GetResult();
            string nextExecutionLocalTime = nextExecutionDateOffset.ToLocalTime().ToString();

            _logger.TraceInformation(string.Format(CommonResources.STE_LOG_ADDED_SCHEDULE, nextExecutionLocalTime, jobType));

            _jobDetails[jobType] = new JobDetail
            {
                TriggerKey = trigger.Key,
                JobKey = job.Key,
                Schedule = new WeeklySchedule()
                {
                    ScheduleWeekDay = jobDateTimeUtc.DayOfWeek,
                    ScheduleHourUtc = jobDateTimeUtc.Hour,
                    ScheduleMinutesUtc = jobDateTimeUtc.Minute
                },
                NextExecutionUtc = nextExecutionDateOffset.UtcDateTime
            };
        }

        /// <summary>
        /// Shifts a weekly slot by an offset through a concrete date, so day boundaries roll over:
        /// Sunday 00:05 minus 15 minutes gives Saturday 23:50. Only weekday, hour and minute
        /// survive, and seconds are zero.
        /// </summary>
        private WeeklySchedule AdjustSchedule(WeeklySchedule schedule, bool addTime, int? hours = null, int? minutes = null)
        {
            DateTime scheduleDateUtc = CalculateScheduleDateUtc(schedule);
            scheduleDateUtc = GetJobStartDateTimeUtc(scheduleDateUtc, addTime, hours, minutes);

            return new WeeklySchedule()
            {
                ScheduleWeekDay = scheduleDateUtc.DayOfWeek,
                ScheduleHourUtc = scheduleDateUtc.Hour,
                ScheduleMinutesUtc = scheduleDateUtc.Minute
            };
        }

        /// <summary>
        /// Trigger without a repeat schedule, so the job fires once at startDateUtc.
        /// </summary>
        private ITrigger CreateOneTimeTrigger(DateTime startDateUtc, IJobDetail jobDetail, string triggerName)
        {
            return TriggerBuilder.Create()
                                .WithIdentity(triggerName)
                                .ForJob(jobDetail)
                                .StartAt(startDateUtc)
                                .Build();
        }

        /// <summary>
        /// Takes the date from the local DateTime.Today and the schedule's hour and minute as UTC,
        /// then moves forward 0 to 6 days to the weekday. The result can lie in the past when today
        /// is that weekday and the time has already passed.
        /// </summary>
        internal DateTime CalculateScheduleDateUtc(WeeklySchedule schedule)
        {
            var startDate = DateTime.SpecifyKind(new DateTime(DateTime.Today.Year, DateTime.Today.Month, DateTime.Today.Day, schedule.ScheduleHourUtc, schedule.ScheduleMinutesUtc, 0), DateTimeKind.Utc);
            return GetNextWeekDay(startDate, schedule.ScheduleWeekDay);
        }

        internal DateTime CalculateNextExecutionUtc(WeeklySchedule schedule)
        {
            var jobStartDateUtc = CalculateScheduleDateUtc(schedule);

            // A slot at or before now moves one week on: AddDays(1) breaks the same-day match, and
            // GetNextWeekDay then adds 6 more days.
            if (jobStartDateUtc.CompareTo(DateTime.UtcNow) <= 0)
            {
                jobStartDateUtc = GetNextWeekDay(jobStartDateUtc.AddDays(1), schedule.ScheduleWeekDay);
            }

            return jobStartDateUtc;
        }

        internal DateTime GetNextWeekDay(DateTime start, DayOfWeek day)
        {
            // Adding 7 before the modulo keeps the count between 0 and 6: from Wednesday (3) to
            // Monday (1) is (1 - 3 + 7) % 7 = 5 days, and the same weekday gives 0.
            int daysTillDayOfWeek = ((int)day - (int)start.DayOfWeek + 7) % 7;

            return start.AddDays(daysTillDayOfWeek);
        }

        #endregion recurrent schedule

        #region method mainenance

        private void InitScheduler()
        {
            // Also replaces a shut-down scheduler, since Quartz cannot start one again. Jobs on
            // the old instance do not carry over, so ResetJobDetails later drops their entries.
            if (_quartzScheduler == null || _quartzScheduler != null && _quartzScheduler.IsShutdown)
            {
                ISchedulerFactory schedFact = new StdSchedulerFactory();
                _quartzScheduler = schedFact.GetScheduler().GetAwaiter().GetResult();
            }
        }

        /// <summary>
        /// Swaps the trigger under the existing job key and updates the entry in place.
        /// RescheduleJob returns null when the old trigger is gone; NextExecutionUtc then becomes
        /// null and the log shows NoValue.
        /// </summary>
        private void ModifyRecurrentSchedule(JobType jobType, WeeklySchedule schedule, string triggerName)
        {
            TriggerKey triggerKey = _jobDetails[jobType].TriggerKey;
            JobKey jobKey = _jobDetails[jobType].JobKey;

            IJobDetail jobDetail = _quartzScheduler.GetJobDetail(jobKey).GetAwaiter().GetResult();
            ITrigger newTrigger = CreateWeeklyTrigger(jobDetail, triggerName, schedule);

            DateTimeOffset? nextExecutionDateOffset = _quartzScheduler.RescheduleJob(triggerKey, newTrigger).GetAwaiter().GetResult();

            _logger.TraceInformation(string.Format(CommonResources.STE_LOG_MODIFIED_SCHEDULE, nextExecutionDateOffset?.ToLocalTime().ToString() ?? "NoValue", jobType));

            _jobDetails[jobType].TriggerKey = newTrigger.Key;
            _jobDetails[jobType].Schedule = schedule;
            _jobDetails[jobType].NextExecutionUtc = nextExecutionDateOffset?.UtcDateTime;
        }

        /// <summary>
        /// Works like ModifyRecurrentSchedule but with a single-fire trigger at jobDateTimeUtc; the
        /// stored Schedule is rebuilt from that date.
        /// </summary>
        private void ModifyOneTimeJob(JobType jobType, DateTime jobDateTimeUtc, string triggerName)
        {
            TriggerKey triggerKey = _jobDetails[jobType].TriggerKey;
            JobKey jobKey = _jobDetails[jobType].JobKey;

            IJobDetail jobDetail = _quartzScheduler.GetJobDetail(jobKey).GetAwaiter().GetResult();
            ITrigger newTrigger = CreateOneTimeTrigger(jobDateTimeUtc, jobDetail, triggerName);

            DateTimeOffset? nextExecutionDateOffset = _quartzScheduler.RescheduleJob(triggerKey, newTrigger).GetAwaiter().GetResult();
            string nextExecutionLocalTime = nextExecutionDateOffset?.ToLocalTime().ToString() ?? "No values";

            _logger.TraceInformation(string.Format(CommonResources.STE_LOG_ADDED_SCHEDULE, nextExecutionLocalTime, jobType));

            _jobDetails[jobType].TriggerKey = newTrigger.Key;
            _jobDetails[jobType].Schedule = new WeeklySchedule()
            {
                ScheduleWeekDay = jobDateTimeUtc.DayOfWeek,
                ScheduleHourUtc = jobDateTimeUtc.Hour,
                ScheduleMinutesUtc = jobDateTimeUtc.Minute
            };
            _jobDetails[jobType].NextExecutionUtc = nextExecutionDateOffset?.UtcDateTime;
        }

        /// <summary>
        /// Unlike GetJobExepctedExecutionDateUtc, the fallback here is strictly in the future, and
        /// a missing maintenance entry throws instead of returning DateTime.MinValue.
        /// </summary>
        private DateTime GetMaintenanceNextExecutionUtc()
        {
            // In this application we are treating utc dates by default because if we add a time to the utc date we will
            // still have an utc date that will still correspond to the utc schedule date when we calculate the next
            // execution (that's why we always use the calculate schedule methods that calculate utc dates). 

            if (_jobDetails.ContainsKey(JobType.MaintenanceJob))
            {
                DateTime? nextExecutionUtc = _jobDetails[JobType.MaintenanceJob].NextExecutionUtc;

                if (nextExecutionUtc != null)
                {
                    return (DateTime)nextExecutionUtc;
                }
                else
                {
                    return CalculateNextExecutionUtc(_jobDetails[JobType.MaintenanceJob].Schedule);
                }
            }

            throw new InvalidDataException("No maintenance job found");
        }
        #endregion method mainenance
        /// <summary>
        /// Null offsets are skipped, and addTime picks the sign for both. Hours are applied before
        /// minutes: 02:01 plus 3 hours gives 05:01.
        /// </summary>
        internal DateTime GetJobStartDateTimeUtc(DateTime jobExecutionDateUtc, bool addTime, int? hours = null, int? minutes = null)
        {
            DateTime startDate = jobExecutionDateUtc;
            if (hours != null)
            {
                startDate = startDate.AddHours(addTime ? (int)hours : -(int)hours);
            }
            if (minutes != null)
            {
                startDate = startDate.AddMinutes(addTime ? (int)minutes : -(int)minutes);
            }
            return startDate;
        }

        /// <summary>
        /// Used Equals overriden method from WeeklySchedule class
        /// </summary>
        internal bool AreSchedulesEqual(WeeklySchedule currentSchedule, WeeklySchedule newSchedule)
        {
            return currentSchedule.Equals(newSchedule);
        }

        /// <summary>
        /// Receives the check-for-updates slot, 15 minutes before maintenance; adding the 15 back
        /// gives this week's maintenance time. Returns true only when that time is more than 0 and
        /// at most 15 minutes away. With maintenance at 02:01, now at 01:50 leaves 11 minutes and
        /// gives true; now at 01:40 leaves 21 minutes and gives false.
        /// </summary>
        internal bool IsCheckForUpdateOnceNeeded(WeeklySchedule schedule)
        {
            var scheduleDateUtc = CalculateScheduleDateUtc(schedule);
            var utcNow = DateTime.UtcNow;

            //If we don't have at least 15 minutes to check for updates.
            //After this delay we will check for updates periodically every 15 minutes.
            var roundedScheduleDate = scheduleDateUtc.AddMinutes(CheckForUpdatesJob.MINUTES_BEFORE_MAINTENANCE);
            var timeSpan = roundedScheduleDate.Subtract(utcNow).TotalMinutes;

            return timeSpan <= CheckForUpdatesJob.MINUTES_BEFORE_MAINTENANCE && timeSpan > 0;
        }

        /// <summary>
        /// Prunes stale entries first, so the answer reflects the jobs Quartz still holds;
        /// _quartzScheduler must already exist.
        /// </summary>
        private bool IsJobScheduled(JobType jobType)
        {
            ResetJobDetails();
            return _jobDetails.ContainsKey(jobType);
        }

        /// <summary>
        /// Keeps only the entries whose job key Quartz still lists; Quartz deletes a non-durable
        /// job after its last trigger, so a fired one-time job drops out here.
        /// </summary>
        private void ResetJobDetails()
        {
            var allScheduledJobs = _quartzScheduler.GetJobKeys(GroupMatcher<JobKey>.AnyGroup()).GetAwaiter().GetResult();
            var jobDetails = new Dictionary<JobType, JobDetail>();

            foreach (var schedule in _jobDetails)
            {
                if (allScheduledJobs.Contains(schedule.Value.JobKey))
                {
                    jobDetails.Add(schedule.Key, schedule.Value);
                }
            }

            _jobDetails = jobDetails;
        }
        #region check for updates

        /// <summary>
        /// Requires a MaintenanceJob entry, or the indexer throws KeyNotFoundException. The
        /// one-time check is decided from the same shifted slot as the recurring one.
        /// </summary>
        private void ScheduleCheckForUpdates()
        {
            var schedule = _jobDetails[JobType.MaintenanceJob].Schedule;
            var newSchedule = AdjustSchedule(schedule, false, null, CheckForUpdatesJob.MINUTES_BEFORE_MAINTENANCE);

            ScheduleCheckForUpdateOnceIfNeeded(newSchedule);

            if (IsJobScheduled(JobType.CheckForUpdatesJob))
            {
                ModifyRecurrentSchedule(JobType.CheckForUpdatesJob, newSchedule, CheckForUpdatesJob.QUARTZ_TRIGGER_NAME);
            }
            else
            {
                AddRecurrentSchedule<CheckForUpdatesJob>(JobType.CheckForUpdatesJob, newSchedule, CheckForUpdatesJob.QUARTZ_JOB_NAME, CheckForUpdatesJob.QUARTZ_TRIGGER_NAME);
            }
        }

        /// <summary>
        /// Does nothing while a one-time check is pending. When now falls between this week's check
        /// time and maintenance, this week's recurring check has already passed, so a one-off check
        /// is added to run 15 seconds from now.
        /// </summary>
        private void ScheduleCheckForUpdateOnceIfNeeded(WeeklySchedule schedule)
        {
            if (IsJobScheduled(JobType.CheckForUpdatesOnceJob))
            {
                return;
            }

            if (IsCheckForUpdateOnceNeeded(schedule))
            {
                //Schedule the check for update job immediately if the user activated the feature after the check for update time.
                AddOneTimeJob<CheckForUpdatesJob>(JobType.CheckForUpdatesOnceJob, DateTime.UtcNow.AddSeconds(CheckForUpdatesJob.MINUTES_BEFORE_MAINTENANCE), CheckForUpdatesJob.QUARTZ_JOB_NAME_ONE_TIME, CheckForUpdatesJob.QUARTZ_TRIGGER_NAME_ONE_TIME);
            }
        }
        #endregion check for updates

        /// <summary>
        /// The delay is counted from the maintenance job's recorded next firing, so 3 hours on a
        /// 02:01 run gives a one-off maintenance at 05:01. The weekly trigger stays in place, and
        /// IsMaintenanceRespectingSchedule then rejects its 02:01 firing.
        /// </summary>
        private void ScheduleDelayedMaintenance(int numberOfHours)
        {
            // Get the next execution date, not the schedule date.
            // The schedule dates don't include maintenance view refresh and the other execution dates don't correspond to the next execution.
            DateTime currentNextExecutionUtc = GetMaintenanceNextExecutionUtc();
            DateTime newStartDateTimeUtc = GetJobStartDateTimeUtc(currentNextExecutionUtc, true, numberOfHours); // Add Time

            ScheduleOneTimeJob<MaintenanceJob>("MaintenanceJob_Delayed", "MaintenanceTrigger_Delayed", JobType.DelayMaintenanceJob, newStartDateTimeUtc);
        }

        /// <summary>
        /// When the role is tracked, this reuses the job key and only swaps the trigger; otherwise
        /// it creates a new job.
        /// </summary>
        private void ScheduleOneTimeJob<T>(string jobTitle, string triggerTitle, JobType jobType, DateTime jobStartDateTimeUtc) where T : IJob
        {
            if (IsJobScheduled(jobType))
            {
                ModifyOneTimeJob(jobType, jobStartDateTimeUtc, triggerTitle);
            }
            else
            {
                AddOneTimeJob<T>(jobType, jobStartDateTimeUtc, jobTitle, triggerTitle);
            }
        }

        /// <summary>
        /// Starts only a scheduler that is neither shut down nor already started, so a repeated
        /// call does nothing.
        /// </summary>
        private void StartScheduler()
        {
            InitScheduler();

            if (!_quartzScheduler.IsShutdown && !_quartzScheduler.IsStarted)
            {
                _quartzScheduler.Start().GetAwaiter().GetResult();
            }
        }

        /// <summary>
        /// Null-safe, so disposing before any schedule was set does nothing.
        /// </summary>
        private void StopScheduler()
        {
            _quartzScheduler?.Shutdown().GetAwaiter().GetResult();
        }

        #endregion quartz scheduler methods
    }
}
