/*
 * Builds and configures the Unity dependency-injection container for the application.
 * GetConfiguredContainer creates a new UnityContainer, has RegisterTypes map interfaces to
 * implementations on it, and returns it. Most services use a container-controlled lifetime, so
 * each container creates one instance on first resolve and shares it. Some are transient:
 * serialization, callbacks, the assembly locator, the hubs, the network helper and the security
 * center system info manager factory. Where a constructor needs a folder path or a fixed set of
 * services, InjectionConstructor spells out the arguments. Two factories compute instances: one
 * picks a security center system info manager from the GUS type, the other builds a file signing
 * manager loaded with an embedded certificate.
 */
using AutoMapper;
using TelroTo.Business;
using TelroTo.Business.Alerts;
using TelroTo.Business.Certificates;
using TelroTo.Business.Cleanup;
using TelroTo.Business.Commands;
using TelroTo.Business.Configurations;
using TelroTo.Business.Diagnostics;
using TelroTo.Business.Factories;
using TelroTo.Business.Helpers;
using TelroTo.Business.Initialization;
using TelroTo.Business.Installers;
using TelroTo.Business.Interfaces;
using TelroTo.Business.Managers;
using TelroTo.Business.Model;
using TelroTo.Business.Model.AutoMapper;
using TelroTo.Business.Model.Helpers;
using TelroTo.Business.Model.SignalR;
using TelroTo.Business.Repositories;
using TelroTo.Business.Schedule;
using TelroTo.Business.Signing;
using TelroTo.Business.SignalR;
using TelroTo.Business.SignalR.Factories;
using TelroTo.Business.SignalR.Hubs;
using TelroTo.Business.SignalR.Managers;
using TelroTo.Business.SignalR.Wrappers;
using TelroTo.Business.SignalRProxy;
using TelroTo.Business.Updates;
using TelroTo.Common.CommandStructure;
using TelroTo.Common.Constants;
using TelroTo.Common.Helpers;
using TelroTo.Common.Logging;
using TelroTo.Common.RequestHandlers;
using TelroTo.Common.Xml.Serializers;
using TelroTo.Core;
using TelroTo.Modules;
using TelroTo.Modules.AutoMapper;
using TelroTo.Modules.Extensions;
using TelroTo.OnlineServiceProxy.Models;
using TelroTo.Web.Proxy;
using TelroTo.WebApi;
using Microsoft.AspNet.SignalR.Hubs;
using Unity;
using Unity.Injection;
using Unity.Lifetime;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;

namespace LorleTro
{
    /// <summary>
    /// The attribute keeps this class out of code coverage results, since it only performs
    /// registrations and the two small factories below.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class UnityConfig
    {
        /// <summary>
        ///     Gets the unity container.
        /// </summary>
        /// <returns>An unity container</returns>
        public static IUnityContainer GetConfiguredContainer()
        {
            // A new container is built on every call, so container-controlled singletons exist
            // once per container: two calls yield two independent sets of service instances that
            // share no state.
            var container = new UnityContainer();
            RegisterTypes(container);

            return container;
        }

        #region Private methods

        /// <summary>
        ///     Registers the type mappings with the Unity container.
        /// </summary>
        /// <param name="container">The unity container to configure.</param>
        /// <remarks>
        ///     There is no need to register concrete types such as controllers or API controllers (unless you want to
        ///     change the defaults), as Unity allows resolving a concrete type even if it was not previously registered.
        /// </remarks>
        private static void RegisterTypes(IUnityContainer container)
        {
            // Every AutoMapper profile is registered against the same Profile base type, so each
            // needs its own name: Unity keeps one unnamed registration per type, and unnamed
            // repeats would replace one another. Named registrations like these are what Unity's
            // ResolveAll returns, which lets all profiles be gathered as a set. The name strings
            // match the class names; a new profile needs a new, distinct name.
            container.RegisterType<Profile, ModuleAutoMapperProfile>("ModuleAutoMapperProfile");
            container.RegisterType<Profile, BusinessAutoMapperProfile>("BusinessAutoMapperProfile");
            container.RegisterType<Profile, SerializationAutoMapperProfile>("SerializationAutoMapperProfile");
            container.RegisterType<Profile, WebProxyAutoMapperProfile>("WebProxyAutoMapperProfile");
            container.RegisterType<Profile, WebApiAutoMapperProfile>("WebApiAutoMapperProfile");
            container.RegisterType<Profile, OnlineProxyAutoMapperProfile>("OnlineProxyAutoMapperProfile");
            container.RegisterType<Profile, SignalRProxyAutoMapperProfile>("SignalRProxyAutoMapperProfile");
            container.RegisterType<Profile, SignalRAutoMapperProfile>("SignalRAutoMapperProfile");

            //common
            container.RegisterType<IMediator, Mediator>(new ContainerControlledLifetimeManager());
            // ContainerControlledLifetimeManager makes Unity create one instance on the first
            // resolve and hand that same instance to every later dependent in this container. Most
            // registrations below use it, so state kept in one of these services is seen by all of
            // its consumers.
            container.RegisterType<ILogHelperFactory, LogHelperFactory>(new ContainerControlledLifetimeManager());

            container.RegisterType<IMappingHelper, MappingHelper>(new ContainerControlledLifetimeManager());
            container.RegisterType<IDataObfuscator, DataObfuscator>(new ContainerControlledLifetimeManager());

            // Business Initialization
            container.RegisterType<IMasterGusParameters, MasterGusParameters>(new ContainerControlledLifetimeManager());
            container.RegisterType<IMasterGusParametersSerializer, MasterGusParametersSerializer>(new ContainerControlledLifetimeManager());
            container.RegisterType<IUpdaterServiceParameters, UpdaterServiceParameters>(new ContainerControlledLifetimeManager());
            container.RegisterType<IUpdaterServiceParametersSerializer, UpdaterServiceParametersSerializer>(new ContainerControlledLifetimeManager());
            // The global:: qualified names bind the compiler to the TelroTo.Business.Model.Helpers
            // types, whatever else the many using directives above bring into scope.
            container.RegisterType<global::TelroTo.Business.Model.Helpers.IInternetCheckerSettingSerializer, global::TelroTo.Business.Model.Helpers.InternetCheckerSettingSerializer>(new ContainerControlledLifetimeManager());

            // Add the typed XML manager
            container.RegisterType<IXmlManager, XmlManager>(new ContainerControlledLifetimeManager());

            // Add the information resolved parameters for each type
            container.RegisterType<IApplicationParameters, ApplicationParameters>(new ContainerControlledLifetimeManager());
            container.RegisterType<IInternetCheckerSetting, InternetCheckerSetting>(new ContainerControlledLifetimeManager());

            // Registry manager
            container.RegisterType<IRegistryManager, RegistryManager>(new ContainerControlledLifetimeManager());
            //Process manager
            container.RegisterType<IProcessManager, ProcessManager>(new ContainerControlledLifetimeManager());

            container.RegisterType<ISlaveBackupManager, SlaveBackupManager>(new ContainerControlledLifetimeManager());
            container.RegisterType<IGpackItemsCreator, GpackItemsCreator>(new ContainerControlledLifetimeManager());
            container.RegisterType<IGpackItemProgressManager, GpackItemProgressManager>(new ContainerControlledLifetimeManager());
            container.RegisterType<IUpdateManager, UpdateManager>(new ContainerControlledLifetimeManager());
            container.RegisterType<IGpackItemsJanitor, GpackItemsJanitor>(new ContainerControlledLifetimeManager());
            container.RegisterType<IInstallationInformationJanitor, InstallationInformationJanitor>(new ContainerControlledLifetimeManager());
            container.RegisterType<IGpackManager, GpackManager>(new ContainerControlledLifetimeManager());

            // Add the typed service manager
            container.RegisterType<IServiceManager, ServiceManager>(new ContainerControlledLifetimeManager());
            // IBusinessCommand is registered without a name, so resolving the interface returns
            // the GpackItemValidationCommand singleton; a second unnamed IBusinessCommand
            // registration would replace this one.
            container.RegisterType<IBusinessCommand, GpackItemValidationCommand>(new ContainerControlledLifetimeManager());
            container.RegisterType<IComputerManager, ComputerManager>(new ContainerControlledLifetimeManager());

            // Add the cryptography helper
            container.RegisterType<ICryptographyHelper, CryptographyHelper>(new ContainerControlledLifetimeManager());

            // GusType Manager
            container.RegisterType<IGusTypeManager, GusTypeManager>(new ContainerControlledLifetimeManager());

            container.RegisterType<IInstalledSoftwareManager, InstalledSoftwareManager>(new ContainerControlledLifetimeManager());
            container.RegisterType<IScRestManager, ScRestManager>(new ContainerControlledLifetimeManager());

            // Security Center Configuration Manager
            container.RegisterType<ISecurityCenterConfigurationManager, SecurityCenterConfigurationManager>(new ContainerControlledLifetimeManager());

            // Updater Service Configuration Manager
            container.RegisterType<IUpdaterServiceConfigurationManager, UpdaterServiceConfigurationManager>(new ContainerControlledLifetimeManager());

            //Gpak manager
            container.RegisterType<IGpackExtractionManager, GpackExtractionManager>(new ContainerControlledLifetimeManager());

            // Service Discovery
            container.RegisterType<IPeerFinder, PeerFinder>(new ContainerControlledLifetimeManager());
            // No lifetime manager is passed here, so Unity uses its transient default: every
            // resolve creates a new NetworkHelper, unlike the shared services around it. The
            // global:: prefix pins the class to TelroTo.Business.Helpers.
            container.RegisterType<INetworkHelper, global::TelroTo.Business.Helpers.NetworkHelper>();

            container.RegisterType<IWaitHelper, WaitHelper>(new ContainerControlledLifetimeManager());
            container.RegisterType<IUriHelper, UriHelper>(new ContainerControlledLifetimeManager());
            container.RegisterType<IUpdateWebServiceFactory, UpdateWebServiceFactory>(new ContainerControlledLifetimeManager());
            container.RegisterType<IBlobServiceFactory, BlobServiceFactory>(new ContainerControlledLifetimeManager());
            // These factories are singletons themselves; whether the objects they create are
            // shared is decided inside each factory, not by the container.
            container.RegisterType<IMasterSignalRProxyFactory, MasterSignalRProxyFactory>(new ContainerControlledLifetimeManager());
            container.RegisterType<IAuthenticationServiceFactory, AuthenticationServiceFactory>(new ContainerControlledLifetimeManager());

            // Add the typed file helper
            container.RegisterType<IFileHelper, FileHelper>(new ContainerControlledLifetimeManager());

            // Add the unique identifier manager
            container.RegisterType<IUniqueIdentifierManager, UniqueIdentifierManager>(new ContainerControlledLifetimeManager());

            // Add the Security Center information manager resolver
            container.RegisterType<ISecurityCenterInfoManagerResolver>(
                new ContainerControlledLifetimeManager(),
                new InjectionFactory(f => new SecurityCenterInfoManagerResolver(container)));

            // Add the online or local typed security center system information resolver
            container.RegisterType<MasterSecurityCenterSystemInfoManager>(new ContainerControlledLifetimeManager());
            // The three concrete managers are singletons, so the factory below, which resolves
            // them by concrete type, returns the same instance whenever the same GUS type is
            // reported.
            container.RegisterType<SecurityCenterSystemInfoManager>(new ContainerControlledLifetimeManager());
            container.RegisterType<SlaveSecurityCenterSystemInfoManager>(new ContainerControlledLifetimeManager());
            // The resolver asks for the interface on each call; the GUS type picks the typed manager.
            container.RegisterType<ISecurityCenterSystemInfoManager>(new InjectionFactory(c =>
            {
                // No lifetime manager is given to this registration, so the switch runs on each
                // resolve. For example, if GetGusType returns Slave, the slave manager singleton
                // comes back; if a later resolve sees Master, the master singleton is returned
                // instead. A consumer that stores the instance it received keeps the manager
                // chosen at that moment.
                switch (c.Resolve<IGusTypeManager>().GetGusType())
                {
                    case global::TelroTo.Common.GusType.Master:
                        return c.Resolve<MasterSecurityCenterSystemInfoManager>();
                    case global::TelroTo.Common.GusType.Slave:
                        return c.Resolve<SlaveSecurityCenterSystemInfoManager>();
                    // Any GusType value other than Master or Slave falls through to the general
                    // SecurityCenterSystemInfoManager.
                    default:
                        return c.Resolve<SecurityCenterSystemInfoManager>();
                }
            }));

            // Add the configuration folder manager
            container.RegisterType<IMobileConfigurationFolderManager, MobileConfigurationFolderManager>(new ContainerControlledLifetimeManager());
            container.RegisterType<ISecurityCenterConfigurationFolderManager, SecurityCenterConfigurationFolderManager>(new ContainerControlledLifetimeManager());

            // Add the gus client
            container.RegisterType<IGusServiceFactory, GusServiceFactory>(new ContainerControlledLifetimeManager());
            container.RegisterType<IMasterServiceFactory, MasterServiceFactory>(new ContainerControlledLifetimeManager());
            container.RegisterType<ISlaveServiceFactory, SlaveServiceFactory>(new ContainerControlledLifetimeManager());
            container.RegisterType<INetworkServiceFactory, NetworkServiceFactory>(new ContainerControlledLifetimeManager());

            // Add the Debouncer factory
            container.RegisterType<IDebouncerFactory, DebouncerFactory>(new ContainerControlledLifetimeManager());

            // Add the mode manager to check the current mode from SC
            container.RegisterType<ISecurityCenterModeManager, SecurityCenterModeManager>(new ContainerControlledLifetimeManager());

            // Add the mobile server configManager
            container.RegisterType<IMobileConfigManager, MobileConfigManager>(new ContainerControlledLifetimeManager());

            // Add the gpack item installer manager
            container.RegisterType<IGpackItemInstallerManager, GpackItemInstallerManager>(new ContainerControlledLifetimeManager());

            // Add the installation request serializer
            container.RegisterType<IInstallationRequestSerializer, InstallationRequestSerializer>(new ContainerControlledLifetimeManager());

            // Add the setting scheduler
            container.RegisterType<ISettingSchedulerWrapper, SettingSchedulerWrapper>(new ContainerControlledLifetimeManager());

            // Add the maintenance scheduler
            container.RegisterType<IMaintenanceSchedulerWrapper, MaintenanceSchedulerWrapper>(new ContainerControlledLifetimeManager());

            // Add the installation information serializer
            container.RegisterType<IInstallationInformationSerializer, InstallationInformationSerializer>(new ContainerControlledLifetimeManager());

            // Add the configuration Manager
            container.RegisterType<ILantedorServerConfigManager, LantedorServerConfigManager>(new ContainerControlledLifetimeManager());

            // Add the diagnostic type manager
            container.RegisterType<IDiagnosticManager, DiagnosticManager>(new ContainerControlledLifetimeManager());

            // Add the diagnostic business logic
            container.RegisterType<IDiagnosticBusiness, DiagnosticBusiness>(new ContainerControlledLifetimeManager());

            // Add the diagnostic alert business logic
            container.RegisterType<IDiagnosticAlertBusiness, DiagnosticAlertBusiness>(new ContainerControlledLifetimeManager());

            // File Signing Manager
            container.RegisterType<IFileSigningManager>(new ContainerControlledLifetimeManager(), new InjectionFactory(c =>
            {
                // The resource name must equal the manifest resource name of the certificate
                // embedded in the assembly that defines FileSigningManager. Renaming the file, its
                // folder or the default namespace changes that name.
                const string embededPath = "TelroTo.Business.Certificates.LantedorSign.cer";

                // The manager is constructed directly rather than resolved, so the container
                // injects nothing into it. The container-controlled lifetime means this factory
                // body, including the resource lookup, runs once per container.
                var fileSigningManager = new FileSigningManager();
                // Assembly.GetAssembly returns the assembly in which FileSigningManager is
                // defined, and that is where the certificate resource is looked up.
                var completeAssembly = Assembly.GetAssembly(typeof(FileSigningManager));

                var certificate = CertificateHelper.TryGetCertificateFromRessources(completeAssembly, embededPath);

                // A null result counts as no certificate found; the factory does not throw in that
                // case.
                if (certificate == null)
                {
                    // Without a certificate the manager is still returned and cached as the
                    // singleton, only with no certificate registered in it, so resolving
                    // IFileSigningManager still succeeds.
                    return fileSigningManager;
                }

                // Reached only with a non-null certificate, which the manager then holds for the
                // lifetime of the container.
                fileSigningManager.RegisterCertificate(certificate);

                return fileSigningManager;
            }));

            // Command Manager
            container.RegisterType<IUpdateServiceCommandManager, UpdateServiceCommandManager>(new ContainerControlledLifetimeManager());

            container.RegisterType<ICredentialsHelper, CredentialsHelper>(new ContainerControlledLifetimeManager());
            container.RegisterType<IPublisher, Publisher>(new ContainerControlledLifetimeManager());

            container.RegisterType<IUpdateServiceBehavior, UpdateServiceBehavior>(new ContainerControlledLifetimeManager());
            // ISerializationManager is transient: each dependent, including the two singleton
            // information managers below, receives its own instance, created when that dependent
            // is built.
            container.RegisterType<ISerializationManager, SerializationManager>(new TransientLifetimeManager());

            // Add the versioned XML serializer
            container.RegisterType<IVersionedXmlSerializer, VersionedXmlSerializer>(new ContainerControlledLifetimeManager());

            // InjectionConstructor tells Unity which constructor to call and with what. Each
            // ResolvedParameter is resolved from this container when the instance is built, and
            // the trailing constant is passed as a literal value. The listed arguments must match
            // a constructor's parameters in count, order and type. The client and server
            // certificate managers share one constructor shape.
            container.RegisterType<IClientCertificateManager, ClientCertificateManager>(new ContainerControlledLifetimeManager(),
                new InjectionConstructor(
                    new ResolvedParameter<ILogHelperFactory>(),
                    new ResolvedParameter<IMappingHelper>(),
                    new ResolvedParameter<IVersionedXmlSerializer>(),
                    GlobalConstants.ClientCertificateFolderPath));

            // Same argument list as the client certificate manager, but given the server
            // certificate folder constant, so each certificate manager receives its own folder
            // path.
            container.RegisterType<IServerCertificateManager, ServerCertificateManager>(new ContainerControlledLifetimeManager(),
                new InjectionConstructor(
                    new ResolvedParameter<ILogHelperFactory>(),
                    new ResolvedParameter<IMappingHelper>(),
                    new ResolvedParameter<IVersionedXmlSerializer>(),
                    GlobalConstants.ServerCertificateFolderPath));

            // This manager and several following ones all receive GlobalConstants.CacheFolderPath,
            // so they share one folder path; the IVersionedXmlSerializer they receive is the
            // single shared instance registered above.
            container.RegisterType<ISlaveManager, SlaveManager>(new ContainerControlledLifetimeManager(),
                new InjectionConstructor(
                    new ResolvedParameter<ILogHelperFactory>(),
                    new ResolvedParameter<IMappingHelper>(),
                    new ResolvedParameter<IVersionedXmlSerializer>(),
                    GlobalConstants.CacheFolderPath));

            container.RegisterType<IServerManager, ServerManager>(new ContainerControlledLifetimeManager(),
                new InjectionConstructor(
                    new ResolvedParameter<ILogHelperFactory>(),
                    new ResolvedParameter<IMappingHelper>(),
                    new ResolvedParameter<IVersionedXmlSerializer>(),
                    GlobalConstants.CacheFolderPath));

            // Follows the same four-argument pattern: logging factory, mapping helper, versioned
            // serializer, cache folder path.
            container.RegisterType<IProductBlueprintManager, ProductBlueprintManager>(new ContainerControlledLifetimeManager(),
                new InjectionConstructor(
                    new ResolvedParameter<ILogHelperFactory>(),
                    new ResolvedParameter<IMappingHelper>(),
                    new ResolvedParameter<IVersionedXmlSerializer>(),
                    GlobalConstants.CacheFolderPath));

            container.RegisterType<IProductManager, ProductManager>(new ContainerControlledLifetimeManager(),
                new InjectionConstructor(
                    new ResolvedParameter<ILogHelperFactory>(),
                    new ResolvedParameter<IMappingHelper>(),
                    new ResolvedParameter<IVersionedXmlSerializer>(),
                    GlobalConstants.CacheFolderPath));

            container.RegisterType<IUpdateManager, UpdateManager>(new ContainerControlledLifetimeManager(),
                new InjectionConstructor(
                    new ResolvedParameter<ILogHelperFactory>(),
                    new ResolvedParameter<IMappingHelper>(),
                    new ResolvedParameter<IVersionedXmlSerializer>(),
                    GlobalConstants.CacheFolderPath));

            container.RegisterType<ISlaveEnrollmentRequestManager, SlaveEnrollmentRequestManager>(new ContainerControlledLifetimeManager(),
               new InjectionConstructor(
                   new ResolvedParameter<ILogHelperFactory>(),
                   new ResolvedParameter<IMappingHelper>(),
                   new ResolvedParameter<IVersionedXmlSerializer>(),
                   GlobalConstants.CacheFolderPath));

            // Unlike its neighbours, this manager takes ISerializationManager instead of
            // IVersionedXmlSerializer. Since that service is transient, this singleton gets a
            // serialization manager of its own, built when it is first resolved.
            container.RegisterType<ILocalMachineInformationManager, LocalMachineInformationManager>(new ContainerControlledLifetimeManager(),
                new InjectionConstructor(
                    new ResolvedParameter<ILogHelperFactory>(),
                    new ResolvedParameter<IMappingHelper>(),
                    new ResolvedParameter<ISerializationManager>(),
                    GlobalConstants.CacheFolderPath));

            // Argument order matters here: the information-files folder constant sits between the
            // resolved serialization manager and the updater service parameters, so the matching
            // constructor must take a string in that position.
            container.RegisterType<IServiceInformationManager, ServiceInformationManager>(new ContainerControlledLifetimeManager(),
                new InjectionConstructor(
                    new ResolvedParameter<ILogHelperFactory>(),
                    new ResolvedParameter<IMappingHelper>(),
                    new ResolvedParameter<ISerializationManager>(),
                    GlobalConstants.InformationFilesFolderPath,
                    new ResolvedParameter<IUpdaterServiceParameters>()));

            container.RegisterType<IUpdateRequestManager, UpdateRequestManager>(new ContainerControlledLifetimeManager(),
                new InjectionConstructor(
                    new ResolvedParameter<ILogHelperFactory>(),
                    new ResolvedParameter<IMappingHelper>(),
                    new ResolvedParameter<IVersionedXmlSerializer>(),
                    GlobalConstants.CacheFolderPath));

            // CallbackManager is transient, so each resolve or injection produces a separate
            // instance and no callback state is shared through the container.
            container.RegisterType<ICallbackManager, CallbackManager>(new TransientLifetimeManager());

            // This manager receives GlobalConstants.SettingsFolderPath rather than the cache
            // folder used by most of its neighbours.
            container.RegisterType<ICoreCleanupSettingsManager, CoreCleanupSettingsManager>(new ContainerControlledLifetimeManager(),
                new InjectionConstructor(
                    new ResolvedParameter<ILogHelperFactory>(),
                    new ResolvedParameter<IMappingHelper>(),
                    new ResolvedParameter<IVersionedXmlSerializer>(),
                    GlobalConstants.SettingsFolderPath));

            // No InjectionConstructor is given for RecruitMachineCertificateManager, so Unity
            // builds it using its default constructor selection and fills the parameters from the
            // registrations in this method.
            container.RegisterType<IRecruitMachineCertificateManager, RecruitMachineCertificateManager>(new ContainerControlledLifetimeManager());
            container.RegisterType<ICompatibilityAlertManager, CompatibilityAlertManager>(new ContainerControlledLifetimeManager(),
                new InjectionConstructor(
                    new ResolvedParameter<ILogHelperFactory>(),
                    new ResolvedParameter<IMappingHelper>(),
                    new ResolvedParameter<IVersionedXmlSerializer>(),
                    GlobalConstants.CacheFolderPath));

            container.RegisterType<IProductReleaseManager, ProductReleaseManager>(new ContainerControlledLifetimeManager());
            container.RegisterType<ICertificateManager, CertificateManager>(new ContainerControlledLifetimeManager());

            container.RegisterType<IScInstalledFeaturesManager, ScInstalledFeaturesManager>(new ContainerControlledLifetimeManager());
            // The repositories and business services below are plain singleton mappings. Unity
            // fills their constructors from the registrations here, so every interface such a
            // constructor needs must be registered somewhere in this method.
            container.RegisterType<ICoreCleanupSettingsRepository, CoreCleanupSettingsRepository>(new ContainerControlledLifetimeManager());
            container.RegisterType<IProductRepository, ProductRepository>(new ContainerControlledLifetimeManager());
            container.RegisterType<ICompatibilityAlertRepository, CompatibilityAlertRepository>(new ContainerControlledLifetimeManager());

            container.RegisterType<IProductReleaseRepository, ProductReleaseRepository>(new ContainerControlledLifetimeManager());
            container.RegisterType<IUpdateRepository, UpdateRepository>(new ContainerControlledLifetimeManager());
            container.RegisterType<INotificationBusiness, NotificationBusiness>(new ContainerControlledLifetimeManager());
            container.RegisterType<ISettingBusiness, SettingBusiness>(new ContainerControlledLifetimeManager());
            container.RegisterType<IMaintenanceBusiness, MaintenanceBusiness>(new ContainerControlledLifetimeManager());
            container.RegisterType<IMasterBusiness, MasterBusiness>(new ContainerControlledLifetimeManager());
            container.RegisterType<ISlaveBusiness, SlaveBusiness>(new ContainerControlledLifetimeManager());

            // The explicit nine-argument list fixes which constructor Unity calls and binds it to
            // shared singletons, including the master hub wrapper registered further down. Order
            // of registration does not matter for that, because arguments are resolved only when
            // SlaveEnrollmentBusiness is first built.
            container.RegisterType<ISlaveEnrollmentBusiness, SlaveEnrollmentBusiness>(
                new ContainerControlledLifetimeManager(),
                new InjectionConstructor(
                    new ResolvedParameter<ILogHelperFactory>(),
                    new ResolvedParameter<IUpdaterServiceParameters>(),
                    new ResolvedParameter<ISlaveManager>(),
                    new ResolvedParameter<IClientCertificateManager>(),
                    new ResolvedParameter<IMasterHubWrapper>(),
                    new ResolvedParameter<ISlaveBackupManager>(),
                    new ResolvedParameter<IServerManager>(),
                    new ResolvedParameter<ISlaveEnrollmentRequestManager>(),
                    new ResolvedParameter<IGusTypeManager>()));

            container.RegisterType<IProductBusiness, ProductBusiness>(new ContainerControlledLifetimeManager());

            container.RegisterType<IGpackBusiness, GpackBusiness>(new ContainerControlledLifetimeManager());
            container.RegisterType<IUpdateBusiness, UpdateBusiness>(new ContainerControlledLifetimeManager());
            // Installation, update and gpack business services are singletons like the managers
            // they depend on, so each container holds one of each.
            container.RegisterType<IInstallationBusiness, InstallationBusiness>(new ContainerControlledLifetimeManager());

            // Cleanup
            container.RegisterType<ICoreCleanupSettingsBusiness, CoreCleanupCleanupSettingsBusiness>(new ContainerControlledLifetimeManager());
            container.RegisterType<ICoreCleanupBusiness, CoreCleanupBusiness>(new ContainerControlledLifetimeManager());


            // Each handler is registered against the open generic IRequestHandler<,> under a name
            // taken from nameof. Renaming a class therefore renames its registration, and the
            // distinct names let several handlers sit side by side under the same service type.
            container.RegisterType(typeof(IRequestHandler<,>), typeof(GusInitializationHandler), nameof(GusInitializationHandler), new ContainerControlledLifetimeManager());
            container.RegisterType(typeof(IRequestHandler<,>), typeof(CertificatesHandler), nameof(CertificatesHandler), new ContainerControlledLifetimeManager());
            // This mapping carries no name, so it is the default registration for
            // IRequestHandler<,>, unlike its named neighbours.
            container.RegisterType(typeof(IRequestHandler<,>), typeof(UpdateServiceBehavior), new ContainerControlledLifetimeManager());
            container.RegisterType(typeof(IRequestHandler<,>), typeof(SecurityCenterInstallationOptionsHandler), nameof(SecurityCenterInstallationOptionsHandler), new ContainerControlledLifetimeManager());

            // Web
            container.RegisterType<IAssemblyLocator, AssemblyLocator>(new TransientLifetimeManager());
            // SessionManager receives the slave manager and client certificate manager singletons,
            // the same instances SlaveEnrollmentBusiness is given.
            container.RegisterType<ISessionManager, SessionManager>(new ContainerControlledLifetimeManager(),
                new InjectionConstructor(
                    new ResolvedParameter<ISlaveManager>(),
                    new ResolvedParameter<IClientCertificateManager>()));

            container.RegisterType<IUpdateMessageFactory, UpdateMessageFactory>(new ContainerControlledLifetimeManager());

            // Each hub type is transient, so every resolve creates a fresh hub object, while each
            // wrapper registered next to it is one shared instance per container.
            container.RegisterType<LegacyHub>(new TransientLifetimeManager());
            container.RegisterType<ILegacyHubWrapper, LegacyHubWrapper>(new ContainerControlledLifetimeManager());

            container.RegisterType<WebHub>(new TransientLifetimeManager());
            container.RegisterType<IWebHubWrapper, WebHubWrapper>(new ContainerControlledLifetimeManager());

            container.RegisterType<MasterHub>(new TransientLifetimeManager());
            // The master hub wrapper is given the mapping helper, the updater parameters, the
            // session manager and the update message factory; the last two are the singletons
            // registered just above.
            container.RegisterType<IMasterHubWrapper, MasterHubWrapper>(new ContainerControlledLifetimeManager(),
                new InjectionConstructor(
                    new ResolvedParameter<IMappingHelper>(),
                    new ResolvedParameter<IUpdaterServiceParameters>(),
                    new ResolvedParameter<ISessionManager>(),
                    new ResolvedParameter<IUpdateMessageFactory>()));

            container.RegisterType<IUpdateRequestFactory, UpdateRequestFactory>(new ContainerControlledLifetimeManager());
            // The request and certificate validator factories are shared singletons like the other
            // factories registered in this method.
            container.RegisterType<ICertificateValidatorFactory, CertificateValidatorFactory>(new ContainerControlledLifetimeManager());

            // RegisterGusModules is an extension method from TelroTo.Modules.Extensions and runs
            // after all registrations above. Under Unity's rule that a later registration for the
            // same type and name replaces the earlier one, anything it registers for a type
            // already mapped here would take effect.
            container.RegisterGusModules();
        }

        #endregion
    }
}
