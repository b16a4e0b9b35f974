/*
 * Creates the peers scanner for one access control unit. It chooses between a repository-based
 * scanner, fed by the data model and the unit's entity GUID, and a datastore-proxy scanner, fed by
 * the proxy and the whole unit object. The feature flag is read on each CreateAsync call, and both
 * kinds get the stored peer configuration and a fresh authentication info accessor built on the
 * unit.
 */
using Lantedor.AccessControl.Extensions.Talrorix.Configuration;
using Lantedor.AccessControl.Extensions.Talrorix.OfflineSynchronization;
using Lantedor.Synergis.Common;
using Lantedor.Synergis.Common.Config.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using System.Threading.Tasks;
using Lantedor.AccessControl.Domain.Interfaces;
using Lantedor.Sentinel.DeviceExtension.SMC.Workflows;
using Lantedor.AccessControl.Common;

namespace Lantedor.Sentinel.DeviceExtension.SMC
{
    public class PeersScannerFactory : IPeersScannerFactory
    {
        IAccessControlDataModelWithRepositories DataModel;
        private IDatastoreProxy proxy;
        private IBOAccessControlUnit boUnit;
        private P2PConfig p2pconfig;

        public PeersScannerFactory(IAccessControlDataModelWithRepositories DataModel, IDatastoreProxy proxy, IBOAccessControlUnit boUnit, P2PConfig p2pConfig)
        {
            this.DataModel = DataModel;
            this.proxy = proxy;
            this.boUnit = boUnit;
            this.p2pconfig = p2pConfig;
        }

        /// <summary>
        /// Nothing here is asynchronous: each branch builds the scanner at once and returns it
        /// inside an already completed task.
        /// </summary>
        public Task<IPeersScanner> CreateAsync()
        {
            if (AccessControlFeatureFlags.AccessManagerSynchronization.Instance.RepositoryScannersForTalrorixEnabled)
            {
                return Task.FromResult<IPeersScanner>(new PeersScannerRepoBased(this.DataModel, this.boUnit.EntityGuid, this.p2pconfig, new SMCDescriptorAuthenticationInfoAccessor(boUnit)));
            }
            else
            {
                return Task.FromResult<IPeersScanner>(new PeersScanner(this.proxy, this.boUnit, this.p2pconfig, new SMCDescriptorAuthenticationInfoAccessor(boUnit)));
            }
        }
    }
}
