/*
 * Sends the given TimeZoneInfo to the unit as one synchronization stage; TryCreate never wraps it
 * in a Skip.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Lantedor.Sentinel.DeviceExtension.SMC.Communication;
using Lantedor.Sentinel.DeviceExtension.SMC.Protocol;

namespace Lantedor.Sentinel.DeviceExtension.SMC.Workflows.Synchronization.Stages
{
    public class SyncTimezone : IStage
    {
        TimeZoneInfo TzInfo { get; }
        public SynchronizationStage Id => SynchronizationStage.Timezone;

        SyncTimezone(TimeZoneInfo tzInfo)
        {
            TzInfo = tzInfo;
        }

        public static IStage TryCreate(TimeZoneInfo tzInfo)
        {
            return new SyncTimezone(tzInfo);
        }

        public Task RunAsync(SyncContext sync, IRequestSender requestSender, CancellationToken cancel, Action<TimeSpan> keepalive)
        {
            // The request task is returned directly instead of awaited, so the caller's await
            // covers the unit's reply.
            return requestSender.SendRequestAndWaitAsync(SetLocalTimezone.Create(TzInfo), cancel);
        }
    }
}
