using System;
using System.Threading;
using System.Threading.Tasks;
using Lantedor.AccessControl.Extensions.Interfaces;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;

namespace Lantedor.Sentinel.Common.Interfaces.DeviceExtension
{
    /// <summary>
    /// An extension that can apply small changes (credentials, access status) to its unit without a full synchronisation.
    /// </summary>
    public interface ISupportFastOfflineSynchronization
    {
        /// <summary>How many fast synchronisations may run at once over all units.</summary>
        SemaphoreSlim ConcurrentFastOfflineSync { get; }

        /// <summary>Whether the change described can go the fast way.</summary>
        bool HackIsFastSynchronizationApplicable(IOfflineSynchronizationInfo synchronizationInfo);

        Task<SuccessfulOfflineSynchronizationResult> OfflineFastSynchronizationAsync(IAccessControlDataModel accessControlDataModel,
            IDatastoreProxy syncProxy, IOfflineSynchronizationInfo synchronizationInfo, Action<TimeSpan> keepAlive, CancellationToken cancellationToken);
    }
}
