/*
 * Creates the zone scanner for one access control unit, choosing its kind on each CreateAsync call
 * from the repository-scanners feature flag. With the flag on, a repository-based scanner reads
 * through the data model, the unit's entity GUID, the custom field sync policy and a custom field
 * value repository built on the datastore proxy. With it off, a proxy-based scanner on the unit
 * and logger is wrapped in a proxy-delegating layer and then a cache.
 */
using Lantedor.AccessControl.Domain.Interfaces;
using Lantedor.AccessControl.Extensions.Interfaces;
using Lantedor.AccessControl.Extensions.Talrorix;
using Lantedor.AccessControl.Extensions.Talrorix.OfflineSynchronization;
using Lantedor.Diagnostics.Logging;
using Lantedor.Sentinel.Common.Interfaces.DeviceExtension;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using System.Threading;
using System.Threading.Tasks;

namespace Lantedor.Sentinel.DeviceExtension.SMC
{
    using Lantedor.AccessControl.Common;

    public class ZoneScannerFactoryImpl : IZoneScannerFactory
    {
        private IAccessControlDataModelWithRepositories DataModel { get; }
        private IBOAccessControlUnit BoUnit { get; }
        private ILogger Logger { get; }
        private IDatastoreProxy Proxy { get; }
        private ICustomFieldToSynchronizePolicy CustomFieldToSyncPolicy { get; }
        /// <summary>
        /// Both branches finish synchronously and return a completed task; the cancellation token
        /// reaches only the proxy-delegating wrapper.
        /// </summary>
        public Task<IZoneScanner> CreateAsync(CancellationToken cancellationToken)
        {
            if (AccessControlFeatureFlags.AccessManagerSynchronization.Instance.RepositoryScannersForTalrorixEnabled)
            {
                CustomFieldValueRepository customFieldValueRepository = new CustomFieldValueRepository(Proxy);

                return Task.FromResult<IZoneScanner>(new ZoneScannerRepoBased(this.DataModel, this.Logger, this.BoUnit.EntityGuid, this.CustomFieldToSyncPolicy, customFieldValueRepository));
            }
            else
            {
                // Unlike the access point group factory, nothing is prefetched here before the
                // scanner is wrapped.
                IZoneScanner scanner = new ZoneScanner(Proxy, BoUnit, Logger);

                scanner = new ZoneScannerCache(new ZoneScannerProxyDelegated(Proxy, scanner, cancellationToken));
                return Task.FromResult<IZoneScanner>(scanner);
            }
        }

        public ZoneScannerFactoryImpl(IAccessControlDataModelWithRepositories DataModel, IBOAccessControlUnit BoUnit, ILogger Logger, IDatastoreProxy Proxy, ICustomFieldToSynchronizePolicy customFieldToSyncPolicy)
        {
            this.DataModel = DataModel;
            this.BoUnit = BoUnit;
            this.Logger = Logger;
            this.Proxy = Proxy;
            this.CustomFieldToSyncPolicy = customFieldToSyncPolicy;
        }
    }
}
