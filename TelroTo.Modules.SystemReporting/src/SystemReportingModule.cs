/*
 * Registers the system reporting module's types with the dependency resolver and loads its
 * settings. OnInitialize registers AutoMapper profiles, business classes, repositories, settings
 * and data collection managers, and five services, then passes those five service interfaces to
 * RegisterService. OnLoad must follow OnInitialize, because it resolves the five settings managers
 * registered there and calls Load on each. The settings managers use factory registrations so
 * their constructors can take GlobalConstants.SettingsFolderPath along with resolved dependencies.
 */
using System;
using TelroTo.Modules;
using TelroTo.Common.Logging;
using AutoMapper;
using TelroTo.Common.Constants;
using TelroTo.Modules.SystemReporting.AutoMapper;
using TelroTo.Modules.SystemReporting.Repositories;
using TelroTo.Modules.SystemReporting.Business;
using TelroTo.Modules.SystemReporting.Managers;
using TelroTo.Common.Helpers;
using TelroTo.Modules.SystemReporting.Services;

namespace TelroTo.Modules.SystemReporting
{
    /// <summary>
    ///     Provides the <see cref="SystemReportingModule"/> class.
    /// </summary>
    public class SystemReportingModule : Module
    {
        /// <summary>
        /// Passes both dependencies to the base Module; all registration happens in OnInitialize,
        /// not here.
        /// </summary>
        public SystemReportingModule(ILogHelperFactory logHelperFactory, DependencyResolver.IDependencyResolver dependencyResolver) : base(logHelperFactory, dependencyResolver)
        {
        }

        /// <summary>
        ///     Gets the module name.
        /// </summary>
        public override string Name
        {
            get { return "SystemReportingModule"; }
        }

        protected override void OnInitialize()
        {
            //AutoMappers
            DependencyResolver.RegisterType<Profile, SecurityCenterProxyAutoMapperProfile>("SystemReportingModule_SecurityCenterProxyAutoMapperProfile");
            // The three profiles share the Profile service type and differ only by registration
            // name, each prefixed with the module name.
            DependencyResolver.RegisterType<Profile, SystemReportProxyAutoMapperProfile>("SystemReportingModule_SystemReportProxyAutoMapperProfile");
            DependencyResolver.RegisterType<Profile, SerializationAutoMapperProfile>("SystemReportingModule_SerializationAutoMapperProfile");

            //Business
            DependencyResolver.RegisterType<IReportBusiness, ReportBusiness>();

            // Registered without a factory, unlike the settings managers below.
            DependencyResolver.RegisterType<ISystemReportingSettingsBusiness, SystemReportingSettingsBusiness>();
            DependencyResolver.RegisterType<IDataCollectionBusiness, DataCollectionBusiness>();

            //Repositories
            DependencyResolver.RegisterType<IMachineReportSettingsRepository, MachineReportSettingsRepository>();
            DependencyResolver.RegisterType<IInventoryReportSettingsRepository, InventoryReportSettingsRepository>();
            DependencyResolver.RegisterType<IDiagnosticReportSettingsRepository, DiagnosticReportSettingsRepository>();
            DependencyResolver.RegisterType<IProductRepository, ProductRepository>();
            DependencyResolver.RegisterType<IArchiverStatsReportSettingsRepository, ArchiverStatsReportSettingsRepository>();
            DependencyResolver.RegisterType<IDataCollectionRepository, DataCollectionRepository>();

            //Managers
            DependencyResolver.RegisterType<IMachineReportSettingsManager, MachineReportSettingsManager>(resolver =>
                new MachineReportSettingsManager(resolver.Resolve<ILogHelperFactory>(), resolver.Resolve<IMappingHelper>(), resolver.Resolve<Common.Xml.Serializers.IVersionedXmlSerializer>(), GlobalConstants.SettingsFolderPath));

            // Each settings manager uses a factory because its constructor needs the settings
            // folder path from GlobalConstants, while the logger factory, mapping helper and
            // versioned XML serializer come from the resolver.
            DependencyResolver.RegisterType<IInventoryReportSettingsManager, InventoryReportSettingsManager>(resolver =>
                new InventoryReportSettingsManager(resolver.Resolve<ILogHelperFactory>(), resolver.Resolve<IMappingHelper>(), resolver.Resolve<Common.Xml.Serializers.IVersionedXmlSerializer>(), GlobalConstants.SettingsFolderPath));

            DependencyResolver.RegisterType<IDiagnosticReportSettingsManager, DiagnosticReportSettingsManager>(resolver =>
                new DiagnosticReportSettingsManager(resolver.Resolve<ILogHelperFactory>(), resolver.Resolve<IMappingHelper>(), resolver.Resolve<Common.Xml.Serializers.IVersionedXmlSerializer>(), GlobalConstants.SettingsFolderPath));

            DependencyResolver.RegisterType<IDataCollectionSettingsManager, DataCollectionSettingsManager>(resolver =>
                new DataCollectionSettingsManager(resolver.Resolve<ILogHelperFactory>(), resolver.Resolve<IMappingHelper>(), resolver.Resolve<Common.Xml.Serializers.IVersionedXmlSerializer>(), GlobalConstants.SettingsFolderPath));

            DependencyResolver.RegisterType<IDataCollectionFileManager, DataCollectionFileManager>();

            DependencyResolver.RegisterType<IArchiverStatsReportSettingsManager, ArchiverStatsReportSettingsManager>(resolver =>
                new ArchiverStatsReportSettingsManager(resolver.Resolve<ILogHelperFactory>(), resolver.Resolve<IMappingHelper>(), resolver.Resolve<Common.Xml.Serializers.IVersionedXmlSerializer>(), GlobalConstants.SettingsFolderPath));

            // The journal and manifest managers, like the file manager, take no folder argument
            // and have no factory.
            DependencyResolver.RegisterType<IDataCollectionJournalManager, DataCollectionJournalManager>();
            DependencyResolver.RegisterType<IDataCollectionManifestManager, DataCollectionManifestManager>();

            // Services
            DependencyResolver.RegisterType<IInventoryReportService, InventoryReportService>();
            DependencyResolver.RegisterType<IMachineReportService, MachineReportService>();
            DependencyResolver.RegisterType<IDiagnosticReportService, DiagnosticReportService>();
            DependencyResolver.RegisterType<IDataCollectionService, DataCollectionService>();
            DependencyResolver.RegisterType<IArchiverStatsReportService, ArchiverStatsReportService>();

            // These five RegisterService calls match the five service mappings just above, so each
            // interface already maps to a concrete service class.
            RegisterService(typeof(IInventoryReportService));
            RegisterService(typeof(IMachineReportService));
            RegisterService(typeof(IDiagnosticReportService));
            RegisterService(typeof(IDataCollectionService));
            RegisterService(typeof(IArchiverStatsReportService));
        }

        /// <summary>
        /// Only the five factory-registered settings managers are loaded here; the file, journal
        /// and manifest managers get no Load call.
        /// </summary>
        protected override void OnLoad()
        {
            //Load settings
            DependencyResolver.Resolve<IMachineReportSettingsManager>().Load();
            DependencyResolver.Resolve<IInventoryReportSettingsManager>().Load();
            DependencyResolver.Resolve<IDiagnosticReportSettingsManager>().Load();
            DependencyResolver.Resolve<IDataCollectionSettingsManager>().Load();
            DependencyResolver.Resolve<IArchiverStatsReportSettingsManager>().Load();
        }

        protected override void OnUnload()
        {
        }

        /// <summary>
        /// Left empty; each service shown disposes its own timer in its own Dispose override.
        /// </summary>
        protected override void Dispose(Boolean disposing)
        {
        }
    }
}
