/*
 * Quartz job that synchronously raises the check-for-updates event on the maintenance scheduler
 * singleton; the constants name its Quartz job and trigger identities.
 */
using Quartz;
using System.Threading.Tasks;

namespace TelroTo.Business.Schedule
{
    class CheckForUpdatesJob : IJob
    {
        /// <summary>
        /// Minutes of lead time before maintenance; the one-time check also uses this value, as
        /// seconds.
        /// </summary>
        public const int MINUTES_BEFORE_MAINTENANCE = 15;
        public const string QUARTZ_JOB_NAME = "CheckForUpdatesJob";
        public const string QUARTZ_JOB_NAME_ONE_TIME = "CheckForUpdatesJob_Once";
        public const string QUARTZ_TRIGGER_NAME = "CheckForUpdatesTrigger";
        public const string QUARTZ_TRIGGER_NAME_ONE_TIME = "CheckForUpdatesTrigger_Once";
        #region IJob Implementation

        public Task Execute(IJobExecutionContext context)
        {
            MaintenanceScheduler.Instance.InvokeCheckForUpdatesNeeded();
            return Task.CompletedTask;
        }

        #endregion
    }
}
