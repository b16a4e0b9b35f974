/*
 * Schedules two kinds of one-off Quartz jobs, moving the logs folder one minute ahead and
 * restarting the web API three seconds ahead, and relays their firing as events on the singleton.
 * Each request gets a GUID-suffixed job and trigger name, so repeated calls queue separate jobs
 * instead of replacing one. When a job fires on a Quartz worker thread, it calls back into
 * Instance, which raises the matching event synchronously. The Quartz scheduler is created lazily,
 * recreated after shutdown, and shut down by Dispose.
 */
using System;
using TelroTo.Business.Events;
using TelroTo.Common.Logging;
using TelroTo.Common.Resources;
using Quartz;
using System.Threading.Tasks;
using Quartz.Impl;

namespace TelroTo.Business.Schedule
{
    /// <summary>
    /// <para>Class used to schedule and communicate to SettingSchedulerController for Update settings</para>
    /// </summary>
    public class SettingScheduler : IDisposable
    {
        #region classes

        /// <summary>
        /// Reads both paths from the job's data map under the OldLogsPath and NewLogsPath keys,
        /// which must match the literal keys stored by SetMoveLogsFolderSchedule.
        /// </summary>
        internal class MoveLogsFolderJob : IJob
        {
            public const string NewLogsPath = "NewLogsPath";
            public const string OldLogsPath = "OldLogsPath";
            public const string QuartzGroupName = "MoveLogsFolderGroup";
            public const string QuartzJobName = "MoveLogsFolderJob";
            public const string QuartzTriggerName = "MoveLogsFolderTrigger";

            public Task Execute(IJobExecutionContext context)
            {
                var dataMap = context.JobDetail.JobDataMap;
                var oldLogsPath = dataMap.GetString(OldLogsPath);
                var newLogsPath = dataMap.GetString(NewLogsPath);
                Instance.InvokeMoveLogsFolderRequested(new MoveLogsFolderEventArgs { NewLogsFolder = newLogsPath, OldLogsFolder = oldLogsPath });
                return Task.CompletedTask;
            }
        }

        /// <summary>
        /// Carries no data; it only tells Instance to raise RestartWebApiRequested.
        /// </summary>
        internal class RestartWebAbiJob : IJob
        {
            public const string QuartzGroupName = "RestartWebApiGroup";
            public const string QuartzJobName = "RestartWebApiJob";
            public const string QuartzTriggerName = "RestartWebApiTrigger";
            #region IJob Members

            public Task Execute(IJobExecutionContext context)
            {
                Instance.InvokeRestartWebApiRequested(new EventArgs());
                return Task.CompletedTask;
            }
            #endregion
        }
        #endregion

        #region private members

        /// <summary>
        /// Delay in minutes before the move runs; the log message also prints it.
        /// </summary>
        private const int MoveLogsFolderMinutesDelay = 1;
        /// <summary>
        /// Delay in seconds before the restart runs.
        /// </summary>
        private const int RestartWebApiSecondsDelay = 3;
        private readonly ILoggerHelper _logger;

        private static SettingScheduler _instance;

        private IScheduler _quartzScheduler;
        #endregion private members

        #region public properties

        /// <summary>
        /// Created lazily with the default LoggerHelper. Both jobs raise their events through this
        /// same instance, so subscribers must attach to it.
        /// </summary>
        public static SettingScheduler Instance => _instance ??= new SettingScheduler();

        #endregion public properties

        #region public events

        public event EventHandler<MoveLogsFolderEventArgs> MoveLogsFolderRequested;

        public event EventHandler RestartWebApiRequested;

        #endregion public events

        #region constructor

        private SettingScheduler(ILogHelperFactory logHelperFactory = null)
        {
            _logger = logHelperFactory == null ? new LoggerHelper(nameof(SettingScheduler)) : logHelperFactory.CreateLoggerHelper(nameof(SettingScheduler));
        }

        #endregion

        #region destructor

        /// <summary>
        /// Performs releasing of resources
        /// </summary>
        public void Dispose()
        {
            // Shuts Quartz down; a later Set call gets a new scheduler, because InitScheduler
            // replaces a shut-down one.
            StopScheduler();
        }

        #endregion

        #region public methods

        /// <summary>
        /// Schedules moving the logs folder from old location to newLogsFolder after a short delay
        /// </summary>
        /// <param name="oldLogsPath">The old logs path.</param>
        /// <param name="newLogsPath">New logs folder.</param>
        public void SetMoveLogsFolderSchedule(string oldLogsPath, string newLogsPath)
        {
            // Must come before ScheduleJob and StartScheduler, which dereference _quartzScheduler.
            InitScheduler();
            // One GUID suffixes both names, so each call adds its own job instead of colliding
            // with a pending one.
            var guid = Guid.NewGuid();
            string jobName = $"{MoveLogsFolderJob.QuartzJobName}_{guid}";
            string triggerName = $"{MoveLogsFolderJob.QuartzTriggerName}_{guid}";

            // These literal keys must equal the OldLogsPath and NewLogsPath constants that
            // MoveLogsFolderJob.Execute reads back.
            var job = JobBuilder.Create<MoveLogsFolderJob>()
                                .WithIdentity(jobName, MoveLogsFolderJob.QuartzGroupName)
                                .UsingJobData("OldLogsPath", oldLogsPath)
                                .UsingJobData("NewLogsPath", newLogsPath)
                                .Build();

            var trigger = TriggerBuilder.Create()
                                        .WithIdentity(triggerName, MoveLogsFolderJob.QuartzGroupName)
                                        .StartAt(DateTime.UtcNow.AddMinutes(MoveLogsFolderMinutesDelay))
                                        .Build();

            // Scheduling before StartScheduler is allowed; the trigger becomes due once the
            // scheduler runs.
            _quartzScheduler.ScheduleJob(job, trigger).GetAwaiter().GetResult();

            StartScheduler();

            // If the quartz scheduler thread is the main one it won't be able to properly call the VerifyServiceProperties and it will throw an exception.
            // So this log is only informative for testing reason
            _logger.TraceInformation(string.Format(CommonResources.STE_LOG_MOVE_LOGS_FOLDER, MoveLogsFolderMinutesDelay, oldLogsPath, newLogsPath));
        }

        /// <summary>
        /// Restarts the web API.
        /// </summary>
        public void SetRestartWebApiSchedule()
        {
            InitScheduler();

            var guid = Guid.NewGuid();
            string jobName = $"{RestartWebAbiJob.QuartzJobName}_{guid}";
            string triggerName = $"{RestartWebAbiJob.QuartzTriggerName}_{guid}";

            // Needs no job data; the separate RestartWebApiGroup keeps these jobs apart from move
            // jobs.
            var job = JobBuilder.Create<RestartWebAbiJob>()
                                .WithIdentity(jobName, RestartWebAbiJob.QuartzGroupName)
                                .Build();

            var trigger = TriggerBuilder.Create()
                                        .WithIdentity(triggerName, RestartWebAbiJob.QuartzGroupName)
                                        .StartAt(DateTime.UtcNow.AddSeconds(RestartWebApiSecondsDelay))
                                        .Build();

            _quartzScheduler.ScheduleJob(job, trigger).GetAwaiter().GetResult();

            StartScheduler();

            _logger.TraceInformation(string.Format(CommonResources.STE_LOG_RESTART_WEB_API, RestartWebApiSecondsDelay));
        }

        #endregion public methods

        #region event invokers

        /// <summary>
        /// Runs subscribers synchronously on the Quartz thread that executes the job; without
        /// subscribers the request is dropped.
        /// </summary>
        internal void InvokeMoveLogsFolderRequested(MoveLogsFolderEventArgs args)
        {
            if (MoveLogsFolderRequested != null)
            {
                MoveLogsFolderRequested(this, args);
            }
        }

        internal void InvokeRestartWebApiRequested(EventArgs args)
        {
            if (RestartWebApiRequested != null)
            {
                RestartWebApiRequested(this, args);
            }
        }

        #endregion event invokers

        #region quartz scheduler methods
        /// <summary>
        /// Method used to initialize the settings scheduler
        /// </summary>
        private void InitScheduler()
        {
            // Replaces a missing or shut-down scheduler, since a shut-down Quartz scheduler cannot
            // be started again.
            if (_quartzScheduler == null || _quartzScheduler != null && _quartzScheduler.IsShutdown)
            {
                ISchedulerFactory schedFact = new StdSchedulerFactory();
                _quartzScheduler = schedFact.GetScheduler().GetAwaiter().GetResult();
            }
        }

        /// <summary>
        /// Expects InitScheduler to have run; it starts only a scheduler that is neither shut down
        /// nor already running, so repeated calls do nothing.
        /// </summary>
        private void StartScheduler()
        {
            if (!_quartzScheduler.IsShutdown && !_quartzScheduler.IsStarted)
            {
                _quartzScheduler.Start().GetAwaiter().GetResult();
            }
        }

        private void StopScheduler()
        {
            // Null-safe, so disposing before anything was scheduled does nothing.
            _quartzScheduler?.Shutdown().GetAwaiter().GetResult();
        }
        #endregion
    }
}
