// A unit that keeps logs while the host is away; the host downloads and then clears them.
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Lantedor.Sentinel.Common.Interfaces.DeviceExtension
{
    public interface IOfflineLogsSource
    {
        Task<OfflineLogsDownloadResult> DownloadOfflineLogsAsync(CancellationToken cancel, OfflineLogsHint offlineLogsHint);

        Task ClearOfflineLogsAsync(CancellationToken cancellation);
    }
}
