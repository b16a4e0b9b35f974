/*
 * Finalizes a sync session on the unit, optionally waits for the unit to finish it, then restarts
 * the logical model. Status polling runs only when the descriptor capability and the feature flag
 * both allow non-blocking finalize, and a failing status throws before the restart is reached.
 */
namespace Lantedor.Sentinel.DeviceExtension.SMC.Workflows.Synchronization.Stages;

using Lantedor.AccessControl.Extensions.Talrorix.Descriptors;
using Lantedor.Diagnostics.Logging;
using Lantedor.Sentinel.Common.Interfaces.DeviceExtension;
using Lantedor.Sentinel.DeviceExtension.SMC.Communication;
using Lantedor.Sentinel.DeviceExtension.SMC.Protocol;
using Lantedor.Sentinel.DeviceExtension.SMC.Utils;
using System;
using System.Threading;
using System.Threading.Tasks;

public class LogicalModelFinalize : IStage
{
    private SMCDescriptor Descriptor { get; }

    public SynchronizationStage Id => SynchronizationStage.Finalization;

    private ILogger Logger { get; }

    public LogicalModelFinalize(SMCDescriptor descriptor, ILogger logger)
    {
        Descriptor = descriptor;
        Logger = logger;
    }

    public async Task RunAsync(SyncContext sync, IRequestSender requestSender, CancellationToken cancellationToken, Action<TimeSpan> keepalive)
    {
        // Both must be true. Otherwise the second argument to FinalizeSync.Create is true and no
        // status polling follows.
        var notBlockingFinalize = Descriptor.IsSupported(SMCCapabilities.NotBlockingFinalize) &&
            AccessControl.Common.AccessControlFeatureFlags.AccessManagerSynchronization.Instance.NotBlockingFinalize;

        await requestSender.SendRequestAndWaitAsync(FinalizeSync.Create(sync, !notBlockingFinalize), cancellationToken);

        Logger.Debug?.Trace("Finalize sync has succeeded");

        if (notBlockingFinalize)
        {
            var tries = 0;
            var totalWait = 0.0;
            // Only the summed delays count toward this limit, not request time. If the limit is
            // reached while the status is still in progress, the loop ends quietly and the restart
            // is still sent.
            var oneHour = 60.0 * 60.0;
            while (totalWait < oneHour)
            {
                // Asks the caller, through keepalive, for another 60 seconds before each status
                // request.
                keepalive(TimeSpan.FromSeconds(60));

                var resp = await requestSender.SendRequestAndGetResponseAsync<SyncStatusResponse>(SyncStatus.Create(sync), cancellationToken);
                if (resp.InProgress)
                {
                    // The delay grows by half a second per poll and caps at 10 seconds: tries 0
                    // gives 0.5 s, tries 19 gives 10 s, and the first 20 polls wait 105 s in
                    // total.
                    var wait = Math.Min(20, tries + 1) / 2.0;
                    Logger.Debug?.Trace($"Sync status is in progress, about to wait {wait} seconds");
                    await Task.Delay(TimeSpan.FromSeconds(wait), cancellationToken);
                    ++tries;
                    totalWait += wait;
                }
                else if (resp.Success)
                {
                    Logger.Debug?.Trace("Sync status is completed & successful");
                    break;
                }
                else
                {
                    Logger.Info?.Trace("Sync status is completed with errors : {0}", resp.Errors);

                    // This error text ends polling without an exception, and the restart still
                    // follows. Any other error aborts the stage before the restart.
                    if (resp.Errors.Contains("Ignoring FinalizeSync for expired session"))
                    {
                        break;
                    }
                    else
                    {
                        throw new Exception(resp.Errors);
                    }
                }
            }
        }

        await requestSender.SendRequestAndWaitAsync(RestartLogical.Create(sync), cancellationToken);

        Logger.Debug?.Trace("Logical model restart has succeeded");
    }
}
