/*
 * Builds the scanners that a unit's synchronization uses to read doors, zones, areas, access
 * rules, schedules, topology links, interface modules and device properties. Most factories read
 * the RepositoryScannersForTalrorixEnabled flag on every CreateAsync call. When it is on, they
 * return a scanner that reads the repository-backed data model, usually with a fresh
 * CustomFieldValueRepository over the proxy. When it is off, they return a datastore-proxy
 * scanner, which for several kinds is wrapped in a ProxyDelegated and then a Cache layer. Every
 * CreateAsync returns an already completed task, and the factories hold only the dependencies
 * passed to their constructors.
 */
using Lantedor.AccessControl.Common;
using Lantedor.AccessControl.Domain.Interfaces;
using Lantedor.AccessControl.Extensions.Talrorix.OfflineSynchronization;
using Lantedor.AccessControl.Utils;
using Lantedor.Diagnostics.Logging;
using Lantedor.Sentinel.Common.Interfaces.DeviceExtension;
using Lantedor.Sentinel.DeviceExtension.SMC.Manager.Interfaces;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Common.XmlBusinessObjects.InterfaceModule.Mercury;
using System;
using System.Collections.Generic;
using System.Linq;
using Lantedor.AccessControl.Extensions.Talrorix;

namespace Lantedor.Sentinel.DeviceExtension.SMC
{
    /// <summary>
    /// Creates IO zone scanners; the repository path needs only the unit's EntityGuid, while the
    /// proxy path takes the whole unit object and the sync data source.
    /// </summary>
    public class IoZoneScannerFactoryImpl : IIoZoneScannerFactory
    {
        IAccessControlDataModelWithRepositories DataModel { get; }

        IBOAccessControlUnit BoUnit { get; }

        Diagnostics.Logging.ILogger Logger { get; }

        IDatastoreProxy Proxy { get; }

        SynchronizationDataSource SyncDataSource { get; }

        ICustomFieldToSynchronizePolicy CustomFieldToSyncPolicy { get; }


        public System.Threading.Tasks.Task<IIoZoneScanner> CreateAsync()
        {
            // The flag is read on each call, so changing it affects only scanners created
            // afterwards; scanners already handed out keep their implementation.
            if (AccessControlFeatureFlags.AccessManagerSynchronization.Instance.RepositoryScannersForTalrorixEnabled)
            {
                // A new custom field value repository is built per call, so two scanners from this
                // factory never share one instance.
                var modelFields = new CustomFieldValueRepository(Proxy);
                return System.Threading.Tasks.Task.FromResult<IIoZoneScanner>(new IoZoneScannerRepoBased(DataModel, Logger, BoUnit.EntityGuid, CustomFieldToSyncPolicy, modelFields));
            }

            // Unlike the access rule, area, schedule and topology factories, this proxy path
            // returns the scanner without a cache or delegating wrapper.
            return System.Threading.Tasks.Task.FromResult<IIoZoneScanner>(new IoZoneScanner(Proxy, BoUnit, SyncDataSource));
        }

        /// <summary>
        /// The policy parameter is passed fifth but assigned last; callers bind by position, so the
        /// argument order here must be kept.
        /// </summary>
        public IoZoneScannerFactoryImpl(IAccessControlDataModelWithRepositories DataModel, Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities.IBOAccessControlUnit BoUnit, Diagnostics.Logging.ILogger Logger, Lantedor.Synergis.Common.Interfaces.DatastoreProxy.IDatastoreProxy Proxy, ICustomFieldToSynchronizePolicy customFieldToSyncPolicy, SynchronizationDataSource SyncDataSource)
        {
            this.DataModel = DataModel;
            this.BoUnit = BoUnit;
            this.Logger = Logger;
            this.Proxy = Proxy;
            this.SyncDataSource = SyncDataSource;
            CustomFieldToSyncPolicy = customFieldToSyncPolicy;
        }
    }

    /// <summary>
    /// Creates access rule scanners for a single unit identified by its Guid.
    /// </summary>
    public class AccessRuleScannerFactoryImpl : IAccessRuleScannerFactory
    {

        IAccessControlDataModelWithRepositories DataModel { get; }
        IDatastoreProxy Proxy { get; }
        /// <summary>
        /// Only the repository-based scanner receives this logger; the proxy path does not use it.
        /// </summary>
        public Lantedor.Diagnostics.Logging.ILogger Logger { get; }

        Guid Unit { get; }

        Lantedor.AccessControl.Extensions.Talrorix.ICustomFieldToSynchronizePolicy CustomFieldsToSync { get; }
        


        /// <summary>
        /// The access point group scanner and the cancellation token are used only on the proxy
        /// path; the repository path ignores both.
        /// </summary>
        public System.Threading.Tasks.Task<IAccessRuleScanner> CreateAsync(IAccessPointGroupScanner accessPointGroupScanner, System.Threading.CancellationToken cancellationToken)
        {
            if (Lantedor.AccessControl.Common.AccessControlFeatureFlags.AccessManagerSynchronization.Instance.RepositoryScannersForTalrorixEnabled)
            {
                var modelFields = new CustomFieldValueRepository(Proxy);

                // Enumerable.Repeat(Unit, 1) makes a one-element sequence, so the repository
                // scanner is limited to this factory's unit.
                return System.Threading.Tasks.Task.FromResult<IAccessRuleScanner>(
                    new AccessRuleRepoBasedScanner(Enumerable.Repeat(Unit, 1), DataModel, Logger, CustomFieldsToSync, modelFields));
            }

            // GetAccessPoints is called here, while the scanner is being created, so any cost or
            // failure of that call happens inside CreateAsync and not later during the scan.
            IAccessRuleScanner result = new AccessRuleScanner(
                Proxy, 
                accessPointGroupScanner.GetAccessPoints(), 
                dm: DataModel, 
                customFieldsToSync: CustomFieldsToSync);
            // Wrapping order is inner scanner, then the proxy-delegating layer holding the proxy
            // and token, then the cache on the outside; callers receive the cache.
            result = new AccessRuleScannerCache(
                new AccessRuleScannerProxyDelegated(Proxy, result, cancellationToken));

            return System.Threading.Tasks.Task.FromResult<IAccessRuleScanner>(result);
        }

        public AccessRuleScannerFactoryImpl(IAccessControlDataModelWithRepositories DataModel, IDatastoreProxy Proxy, Guid unitGuid, Lantedor.Diagnostics.Logging.ILogger Logger, Lantedor.AccessControl.Extensions.Talrorix.ICustomFieldToSynchronizePolicy CustomFieldsToSync)
        {
            Unit = unitGuid;
            this.DataModel = DataModel;
            this.Proxy = Proxy;
            this.Logger = Logger;
            this.CustomFieldsToSync = CustomFieldsToSync;
        }
    }


    public class AreaScannerFactoryImpl : IAreaScannerFactory
    {

        private IAccessControlDataModelWithRepositories AccessControlDataModel { get; }
        IDatastoreProxy Proxy { get; }
        Diagnostics.Logging.ILogger Logger { get; }

        Lantedor.AccessControl.Extensions.Talrorix.ICustomFieldToSynchronizePolicy CustomFieldsToSync { get; }

        /// <summary>
        /// The token reaches both paths: the repository scanner takes it directly, and the proxy
        /// scanner gets it only through the delegating wrapper.
        /// </summary>
        public System.Threading.Tasks.Task<IAreaScanner> CreateAsync(System.Threading.CancellationToken token)
        {
            IAreaScanner scanner;
            if(AccessControlFeatureFlags.AccessManagerSynchronization.Instance.RepositoryScannersForTalrorixEnabled)
            {
                var modelFields = new CustomFieldValueRepository(Proxy);
                // Area scanning on the repository path uses the data model and the custom field
                // policy with freshly created field values.
                scanner = new AreaScannerRepositoryBased(AccessControlDataModel, Logger, CustomFieldsToSync, modelFields, token);
            }
            else
            {
                // The proxy-based area scanner still receives the data model, logger and policy,
                // and is then wrapped as cache over delegate like the other proxy paths.
                scanner = new AreaScanner(AccessControlDataModel, Proxy, Logger, CustomFieldsToSync);
                scanner = new AreaScannerCache(new AreaScannerProxyDelegated(Proxy, scanner, token));
            }
            return System.Threading.Tasks.Task.FromResult(scanner);
        }

        public AreaScannerFactoryImpl(IAccessControlDataModelWithRepositories AccessControlDataModel, IDatastoreProxy Proxy, Diagnostics.Logging.ILogger Logger, Lantedor.AccessControl.Extensions.Talrorix.ICustomFieldToSynchronizePolicy CustomFieldsToSync)
        {
            this.AccessControlDataModel = AccessControlDataModel;
            this.Proxy = Proxy;
            this.Logger = Logger;
            this.CustomFieldsToSync = CustomFieldsToSync;
        }
    }


    public class ScheduleScannerFactoryImpl : IScheduleScannerFactory
    {
        private IAccessControlDataModelWithRepositories AccessControlDataModel { get; }

        IDatastoreProxy Proxy { get; }

        Diagnostics.Logging.ILogger Logger { get; }

        Lantedor.AccessControl.Extensions.Talrorix.ICustomFieldToSynchronizePolicy CustomFieldsToSync { get; }
        
        public ScheduleScannerFactoryImpl(IAccessControlDataModelWithRepositories AccessControlDataModel, IDatastoreProxy Proxy, Diagnostics.Logging.ILogger Logger, Lantedor.AccessControl.Extensions.Talrorix.ICustomFieldToSynchronizePolicy CustomFieldsToSync)
        {
            this.AccessControlDataModel = AccessControlDataModel;
            this.Proxy = Proxy;
            this.Logger = Logger;
            this.CustomFieldsToSync = CustomFieldsToSync;
        }

        /// <summary>
        /// The door, zone, elevator, IO zone, area and access rule collections are forwarded
        /// unchanged to whichever scanner is built, so the schedule scan works on entities the
        /// caller has already gathered.
        /// </summary>
        public System.Threading.Tasks.Task<IScheduleScanner> CreateAsync(
            IEnumerable<Lantedor.AccessControl.Extensions.Talrorix.OfflineSynchronization.Door> doors, 
            IEnumerable<Zone> zones, 
            IEnumerable<Lantedor.AccessControl.Extensions.Talrorix.OfflineSynchronization.Elevator> elevators, 
            IEnumerable<Lantedor.Sentinel.DeviceExtension.SMC.Documents.IoZone> ioZones, 
            IEnumerable<Lantedor.AccessControl.Extensions.Talrorix.OfflineSynchronization.Area> areas, 
            IEnumerable<Lantedor.AccessControl.Extensions.Talrorix.OfflineSynchronization.AccessRule> accessRules, 
            System.Threading.CancellationToken token)
        {
            IScheduleScanner result;

            if(AccessControlFeatureFlags.AccessManagerSynchronization.Instance.RepositoryScannersForTalrorixEnabled)
            {
                var modelFields = new CustomFieldValueRepository(Proxy);
                result = new ScheduleScannerRepoBased(
                    AccessControlDataModel, 
                    Logger, 
                    doors, 
                    zones, 
                    elevators, 
                    ioZones, 
                    areas, 
                    accessRules, 
                    CustomFieldsToSync, 
                    modelFields);
            }
            else
            {
                // The proxy-based schedule scanner gets neither the data model, logger nor custom
                // field policy; those are used only on the repository path.
                result =
                    new ScheduleScanner(Proxy,
                        doors,
                        zones,
                        elevators,
                        ioZones,
                        areas,
                        accessRules);
                // The token is stored only in the delegating layer; the inner ScheduleScanner is
                // constructed without it.
                result = new ScheduleScannerCache(new ScheduleScannerProxyDelegated(Proxy, result, token));
            }

            return System.Threading.Tasks.Task.FromResult(result);
        }
    }


    /// <summary>
    /// Creates interface module scanners with no feature flag check, so every call returns the
    /// proxy-based InterfaceModuleScanner.
    /// </summary>
    public class InterfaceModuleScannerFactoryImpl : IInterfaceModuleScannerFactory
    {
        public IDatastoreProxy Proxy { get; }

        public SynchronizationDataSource SyncDataSource { get; }

        public IBOAccessControlUnit boUnit { get; }

        public System.Threading.Tasks.Task<IInterfaceModuleScanner> CreateAsync()
        {
            return System.Threading.Tasks.Task.FromResult<IInterfaceModuleScanner>(new InterfaceModuleScanner(Proxy, SyncDataSource, boUnit));
        }

        public InterfaceModuleScannerFactoryImpl(IDatastoreProxy Proxy, SynchronizationDataSource SyncDataSource, IBOAccessControlUnit boUnit)
        {
            this.Proxy = Proxy;
            this.SyncDataSource = SyncDataSource;
            this.boUnit = boUnit;
        }
    }


    /// <summary>
    /// Creates scanners for topology links between the supplied areas.
    /// </summary>
    public class TopologyLinkScannerFactoryImpl : ITopologyLinkScannerFactory
    {

        IAccessControlDataModelWithRepositories AccessControlDataModel { get; }

        IDatastoreProxy Proxy { get; }
        

        public TopologyLinkScannerFactoryImpl(IAccessControlDataModelWithRepositories AccessControlDataModel, IDatastoreProxy proxy)
        {
            this.AccessControlDataModel = AccessControlDataModel;
            Proxy = proxy;
        }
        
        public System.Threading.Tasks.Task<ITopologyLinkScanner> CreateAsync(IEnumerable<Lantedor.AccessControl.Extensions.Talrorix.OfflineSynchronization.Area> areas, System.Threading.CancellationToken cancellationToken)
        {
            if (Lantedor.AccessControl.Common.AccessControlFeatureFlags.AccessManagerSynchronization.Instance.RepositoryScannersForTalrorixEnabled)
            {
                // The repository path uses the data model and areas only; the proxy and the
                // cancellation token are not passed to it.
                return System.Threading.Tasks.Task.FromResult<ITopologyLinkScanner>(
                    new TopologyLinkRepoBasedScanner(AccessControlDataModel, areas));
            }

            // On the proxy path the areas go into the inner scanner, and the token goes to the
            // delegating wrapper beneath the cache.
            ITopologyLinkScanner scanner = new TopologyLinkScanner(Proxy, areas);
            scanner = new TopologyLinkScannerCache(
                new TopologyLinkScannerProxyDelegated(Proxy, scanner, cancellationToken));

            return System.Threading.Tasks.Task.FromResult(scanner);
        }
    }


    /// <summary>
    /// Factory for device property scanning that reports nothing.
    /// </summary>
    public class NoDevicePropertiesScannerFactoryImpl : IDevicePropertiesScannerFactory
    {

        /// <summary>
        /// Both methods are iterators ending in yield break, so callers get an empty, non-null
        /// sequence each time.
        /// </summary>
        public class NoDevicePropertiesScanner : IDevicePropertiesScanner
        {
            public IEnumerable<DeviceCustomPropertyUpdate> GetDeviceCustomProperties()
            {
                yield break;
            }

            public IEnumerable<DevicePropertyUpdate> GetDevicePropertyUpdates()
            {
                yield break;
            }
        }

        public System.Threading.Tasks.Task<IDevicePropertiesScanner> CreateAsync()
        {
            return System.Threading.Tasks.Task.FromResult<IDevicePropertiesScanner>(new NoDevicePropertiesScanner());
        }
    }

    /// <summary>
    /// Creates device property scanners; the extension descriptor is used only to pull
    /// Mercury-specific XML on the proxy path.
    /// </summary>
    public class DevicePropertiesScannerFactoryImpl : IDevicePropertiesScannerFactory
    {
        IAccessControlDataModelWithRepositories DataModel { get; }

        IDatastoreProxy Proxy { get; }

        IBOAccessControlUnit BoUnit { get; }

        IDeviceExtensionDescriptor Descriptor { get; }

        SynchronizationDataSource SyncDataSource { get; }

        public System.Threading.Tasks.Task<IDevicePropertiesScanner> CreateAsync()
        {
            if (Lantedor.AccessControl.Common.AccessControlFeatureFlags.AccessManagerSynchronization.Instance.RepositoryScannersForTalrorixEnabled)
            {
                // The repository path uses only the data model and the unit's EntityGuid; Proxy,
                // Descriptor and SyncDataSource are unused there.
                return System.Threading.Tasks.Task.FromResult<IDevicePropertiesScanner>(new DeviceScannerRepoBased(DataModel, BoUnit.EntityGuid));
            }

            // The scanner gets three delegates, one each for readers, inputs and outputs, each
            // turning an IBODevice into its Mercury-specific XML or null; each lambda captures
            // this factory's Descriptor.
            var deviceScanner = new DevicePropertiesScanner(
                Proxy,
                BoUnit,
                SyncDataSource,
                x => MaybeGetMercuryReaderSpecificXml(Descriptor, x),
                x => MaybeGetMercuryInputSpecificXml(Descriptor, x),
                x => MaybeGetMercuryOutputSpecificXml(Descriptor, x)
            );

            return System.Threading.Tasks.Task.FromResult<IDevicePropertiesScanner>(deviceScanner);
        }

        /// <summary>
        /// Rebuilds an SMCInputDescriptor from the device's XmlData; if the descriptor built is not
        /// that type, the null-conditional call yields null, and if the input XML is not a
        /// MercuryInputSpecificXml the final cast also yields null.
        /// </summary>
        static MercuryInputSpecificXml MaybeGetMercuryInputSpecificXml(IDeviceExtensionDescriptor extensionDescriptor,
            IBODevice reader)
        {
            return (extensionDescriptor.BuildDeviceFromXml(reader.XmlData, typeof(SMCInputDescriptor)) as
                    SMCInputDescriptor)?.GetInputSpecificXml()
                as MercuryInputSpecificXml;
        }

        /// <summary>
        /// The reader variant follows the same pattern: descriptor built as SMCReaderDescriptor,
        /// then the reader XML cast to MercuryReaderSpecificXml, with null at either mismatch.
        /// </summary>
        static MercuryReaderSpecificXml MaybeGetMercuryReaderSpecificXml(IDeviceExtensionDescriptor extensionDescriptor,
            IBODevice reader)
        {
            return (extensionDescriptor.BuildDeviceFromXml(reader.XmlData, typeof(SMCReaderDescriptor)) as
                    SMCReaderDescriptor)?.GetReaderSpecificXml()
                as MercuryReaderSpecificXml;
        }

        /// <summary>
        /// The output variant does the same with SMCOutputDescriptor and MercuryOutputSpecificXml,
        /// so a device whose XML builds a different descriptor type gives null, not an exception
        /// from the cast.
        /// </summary>
        static MercuryOutputSpecificXml MaybeGetMercuryOutputSpecificXml(IDeviceExtensionDescriptor extensionDescriptor,
            IBODevice reader)
        {
            return (extensionDescriptor.BuildDeviceFromXml(reader.XmlData, typeof(SMCOutputDescriptor)) as
                    SMCOutputDescriptor)?.GetOutputSpecificXml()
                as MercuryOutputSpecificXml;
        }

        /// <summary>
        /// All five dependencies are kept as given, without null checks; Descriptor and
        /// SyncDataSource matter only when the flag is off.
        /// </summary>
        public DevicePropertiesScannerFactoryImpl(IAccessControlDataModelWithRepositories DataModel, IDatastoreProxy Proxy, IBOAccessControlUnit BoUnit, IDeviceExtensionDescriptor Descriptor, SynchronizationDataSource SyncDataSource)
        {
            this.DataModel = DataModel;
            this.Proxy = Proxy;
            this.BoUnit = BoUnit;
            this.Descriptor = Descriptor;
            this.SyncDataSource = SyncDataSource;
        }
    }

}
