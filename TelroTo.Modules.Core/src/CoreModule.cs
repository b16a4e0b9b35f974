using TelroTo.Common.Logging;
using TelroTo.Modules.Core.Diagnostics;
using TelroTo.Modules.Core.Facades;
using TelroTo.Modules.Core.Factories;
using TelroTo.Modules.Core.Providers;
using TelroTo.Modules.Core.Services;
using TelroTo.Modules.Core.SystemInformation;
using TelroTo.Modules.DependencyResolver;

namespace TelroTo.Modules.Core
{
    /// <summary>
    /// The module every other module rests on: it registers the proxies to the directory and the online
    /// services, and the services that read this machine and its installed software. The host supplies
    /// the log helper factory, the publisher, the data obfuscator and the service parameters.
    /// </summary>
    public class CoreModule : Module
    {
        public CoreModule(ILogHelperFactory logHelperFactory, IDependencyResolver dependencyResolver)
            : base(logHelperFactory, dependencyResolver)
        {
        }

        public override string Name => "CoreModule";

        protected override void OnInitialize()
        {
            // Settings and factories
            DependencyResolver.RegisterType<ICoreSettingsProvider, CoreSettingsProvider>(resolver => new CoreSettingsProvider());
            DependencyResolver.RegisterType<ISecurityCenterProxyFactory, SecurityCenterProxyFactory>();
            DependencyResolver.RegisterType<ISystemReportServiceFactory, SystemReportServiceFactory>();
            DependencyResolver.RegisterType<IGusWebServiceFactory, GusWebServiceFactory>();
            DependencyResolver.RegisterType<IDownloadCenterServiceFactory, DownloadCenterServiceFactory>();

            // Facades
            DependencyResolver.RegisterType<IUpdaterServiceFacade, UpdaterServiceFacade>(resolver => new UpdaterServiceFacade());

            // Services
            DependencyResolver.RegisterType<IApplicationService, ApplicationService>();
            DependencyResolver.RegisterType<ISystemInformationService, SystemInformationService>();
            DependencyResolver.RegisterType<IMachineInformationService, MachineInformationService>();
            DependencyResolver.RegisterType<ILantedorSoftwareService, LantedorSoftwareService>(resolver => new LantedorSoftwareService());
            DependencyResolver.RegisterType<IDiagnosticService, DiagnosticService>();
            DependencyResolver.RegisterType<IAuthenticationService, AuthenticationService>();
            DependencyResolver.RegisterType<ISecurityCenterHubManager, SecurityCenterHubManager>(resolver =>
                new SecurityCenterHubManager(resolver.Resolve<ILogHelperFactory>(), resolver.Resolve<ISecurityCenterProxyFactory>()));
            DependencyResolver.RegisterType<IOnlineLoggerService, OnlineLoggerService>();

            // The online logger follows the module's life: it gathers entries from its loading on.
            RegisterService(typeof(IOnlineLoggerService));
        }

        protected override void OnLoad()
        {
        }

        protected override void OnUnload()
        {
        }

        protected override void Dispose(bool disposing)
        {
        }
    }
}
