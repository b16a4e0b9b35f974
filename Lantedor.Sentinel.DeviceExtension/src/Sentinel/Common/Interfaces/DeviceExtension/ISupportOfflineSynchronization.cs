// A unit the host synchronises (pushes its configuration to) so it can work offline.
using System;
using System.Threading;
using System.Threading.Tasks;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;

namespace Lantedor.Sentinel.Common.Interfaces.DeviceExtension
{
    public interface ISupportOfflineSynchronization
    {
        Task<SuccessfulOfflineSynchronizationResult> OfflineSynchronizationAsync(Guid Id, IDatastoreProxy proxy,
            IOfflineSynchronizationInfo oInfo, Action<TimeSpan> keepAlive, CancellationToken cancellationToken);

        DateTime OfflineSyncExpiration { get; }
    }
}
