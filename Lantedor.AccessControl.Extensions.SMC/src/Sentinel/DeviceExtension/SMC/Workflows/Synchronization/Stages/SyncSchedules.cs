/*
 * Replaces the schedules on the unit as one synchronization stage, kept only when the
 * synchronization type includes schedule configuration. RunAsync sends up to three requests in a
 * fixed order, each awaited before the next. First comes a delayed delete of the existing
 * schedules, then the configuration of the schedules read from the scanner, then a schedule
 * restart. All three requests are built with the shared SyncContext.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Lantedor.Sentinel.Common.Interfaces.DeviceExtension;
using Lantedor.Sentinel.DeviceExtension.SMC.Communication;
using Lantedor.Sentinel.DeviceExtension.SMC.Protocol;
using Lantedor.Diagnostics.Logging;
using Lantedor.AccessControl.Extensions.Talrorix.OfflineSynchronization;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Sentinel.DeviceExtension.SMC.Utils;

namespace Lantedor.Sentinel.DeviceExtension.SMC.Workflows.Synchronization.Stages
{
    public class SyncSchedules : IStage
    {
        public SynchronizationStage Id => SynchronizationStage.Schedules;

        [SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Avoid breaking change")]
        ILogger logger { get; }

        [SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Avoid breaking change")]
        IScheduleScanner scheduleScanner { get; }

        SyncSchedules(ILogger logger, IScheduleScanner scheduleScanner)
        {
            this.logger = logger;
            this.scheduleScanner = scheduleScanner;
        }

        public static IStage TryCreate(
            SMCDescriptor descriptor,
            IOfflineSynchronizationInfo info,
            ILogger logger,
            IScheduleScanner scheduleScanner)
        {
            return Skip.WrapIfNot(info.SynchronizationType.HasAtLeastOneFlag(OfflineSynchronizationOperationType.ConfigureSchedule),
                 new SyncSchedules(logger, scheduleScanner));
        }

        public async Task RunAsync(SyncContext sync, IRequestSender requestSender, CancellationToken cancellationToken, Action<TimeSpan> keepalive)
        {
            await requestSender.SendRequestAndWaitAsync(DeleteSchedulesDelayed.Create(sync), cancellationToken);

            logger.Debug?.Trace("Schedules deletion has succeeded");

            var schedules = scheduleScanner.GetSchedules().ToList();

            // When the scanner returns nothing, the configure request is left out, but the delete
            // before it and the restart after it are still sent.
            if (schedules.Any())
            {
                logger.Debug?.Trace("About to synchronize {0} schedules", schedules.Count);

                await requestSender.SendRequestAndWaitAsync(ConfigureSchedule.Create(schedules, sync), cancellationToken);

                logger.Debug?.Trace("Schedules synchronization has succeeded");
            }
            else
                logger.Debug?.Trace("No schedules to synchronize");

            // The restart goes out only after the configure request, if any, has been awaited, so
            // it follows the new schedule set.
            await requestSender.SendRequestAndWaitAsync(RestartSchedules.Create(sync), cancellationToken);

            logger.Debug?.Trace("Schedules restart has succeeded");
        }
    }
}
