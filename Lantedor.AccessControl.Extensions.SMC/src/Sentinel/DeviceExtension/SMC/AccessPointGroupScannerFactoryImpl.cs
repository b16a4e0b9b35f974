/*
 * Builds the access point group scanner for one access control unit, choosing its kind each time
 * CreateAsync runs from the repository-scanners feature flag. With the flag on, the scanner reads
 * through the data model and a custom field value repository built on the datastore proxy. With it
 * off, a proxy-based scanner is prefetched and then wrapped in a proxy-delegating layer and a
 * cache. The constructor only stores its six dependencies, and every later call shares them.
 */
using Lantedor.AccessControl.Domain.Interfaces;
using Lantedor.AccessControl.Extensions.Interfaces;
using Lantedor.AccessControl.Extensions.Talrorix;
using Lantedor.AccessControl.Extensions.Talrorix.OfflineSynchronization;
using Lantedor.Diagnostics.Logging;
using Lantedor.Sentinel.Common.Interfaces.DeviceExtension;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Lantedor.Sentinel.DeviceExtension.SMC
{
    using Lantedor.AccessControl.Common;

    public class AccessPointGroupScannerFactoryImpl : IAccessPointGroupScannerFactory
    {
        private IAccessControlDataModelWithRepositories DataModel { get; }
        private IDeviceExtensionDescriptor Descriptor { get; }
        private IDatastoreProxy Proxy { get; }
        private ILogger Logger { get; }
        private IBOAccessControlUnit boUnit { get; }
        private ICustomFieldToSynchronizePolicy m_customFieldToSyncPolicy { get; }

        public AccessPointGroupScannerFactoryImpl(IAccessControlDataModelWithRepositories DataModel, IDeviceExtensionDescriptor Descriptor, IDatastoreProxy Proxy, ILogger Logger, IBOAccessControlUnit boUnit, ICustomFieldToSynchronizePolicy customFieldToSyncPolicy)
        {
            this.DataModel = DataModel;
            this.Descriptor = Descriptor;
            this.Proxy = Proxy;
            this.Logger = Logger;
            this.boUnit = boUnit;
            this.m_customFieldToSyncPolicy = customFieldToSyncPolicy;
        }

        /// <summary>
        /// The repository branch returns without awaiting anything. The cancellation token reaches
        /// only the proxy-delegating wrapper of the other branch, and Prefetch is not given it.
        /// </summary>
        public async Task<IAccessPointGroupScanner> CreateAsync(CancellationToken cancellationToken)
        {
            if (AccessControlFeatureFlags.AccessManagerSynchronization.Instance.RepositoryScannersForTalrorixEnabled)
            {
                CustomFieldValueRepository customFieldValueRepository = new CustomFieldValueRepository(Proxy);
                return new AccessPointGroupScannerRepoBased(this.DataModel, this.Logger, this.boUnit.EntityGuid, this.m_customFieldToSyncPolicy, customFieldValueRepository);
            }
            else
            {
                AccessPointGroupScanner concrete = new AccessPointGroupScanner(DataModel, Descriptor, Proxy, Logger, this.boUnit.EntityGuid, this.m_customFieldToSyncPolicy);
                // Prefetch is awaited before any wrapper is built, so an exception from it
                // propagates out of CreateAsync and no wrapper is created.
                await concrete.Prefetch();
                return new AccessPointGroupScannerCache(new AccessPointGroupScannerCacheProxyDelegated(Proxy, concrete, cancellationToken));
            }
        }
    }
}
