using Quartz;
using System.Threading.Tasks;
using System;
using System.Linq;

namespace TelroTo.Business.Schedule
{
    /// <summary>
    /// This job is meant to generate a maintenance_requested notification by calling MaintenanceScheduler.InvokeMaintenanceRequested.
    /// WARNING, on restart, quartz will fire the job for the missed firing times, limit the misfire threshold to limit how many jobs can be missed.
    /// </summary>
    class MaintenanceJob : IJob
    {
        public const int MINUTES_WAIT_FOR_DELAY_NOTIFICATION = 1;
        public const string QUARTZ_JOB_NAME = "MaintenanceJob";
        public const string QUARTZ_TRIGGER_NAME = "MaintenanceTrigger";
        public const string QUARTZ_JOB_NAME_DELAYED = "MaintenanceJob_Delayed";
        public const string QUARTZ_TRIGGER_NAME_DELAYED = "MaintenanceTrigger_Delayed";

        public Task Execute(IJobExecutionContext context)
        {
            // Only the regular job defers to a pending delayed job; the delayed job itself always
            // raises the notification.
            var key = context.JobDetail.Key;
            bool delayedJobIsStillScheduled = false;

            if (key.Name.Equals(QUARTZ_JOB_NAME)) // We are dealing with the regular job, check if a delayed job still exists.
            {
                // The delayed job may sit in any group, so it is looked up by name across all
                // groups.
                JobKey keyToFind = context.Scheduler.GetJobKeys(Quartz.Impl.Matchers.GroupMatcher<JobKey>.AnyGroup()).GetAwaiter().GetResult().FirstOrDefault(x => x.Name.Equals(QUARTZ_JOB_NAME_DELAYED));
                if (keyToFind != null && context.Scheduler.CheckExists(keyToFind).GetAwaiter().GetResult())
                {
                    delayedJobIsStillScheduled = true;
                }
            }

            if (!delayedJobIsStillScheduled)
            {
                // Missed firings replayed after a restart carry their own scheduled time, so that
                // time is passed on rather than the current time.
                DateTime fireTime = context.FireTimeUtc.UtcDateTime;
                MaintenanceScheduler.Instance.InvokeMaintenanceRequested(fireTime);
            }
            return Task.CompletedTask;
        }
    }
}
