/*
 * Loads the Core module through the host's own discovery and checks that it initializes and
 * exposes its services through the container. The test places the module DLL beside the assembly
 * that defines Module when it is not already there, and saves the module configuration file from
 * the program data folder, restoring both in the finally block so a run leaves the machine as it
 * found it.
 */
using System.IO;
using System.Linq;
using TelroTo.Business.Model;
using TelroTo.Common.Constants;
using TelroTo.Common.Helpers;
using TelroTo.Common.Logging;
using TelroTo.Modules.Extensions;
using Unity;
using Unity.Lifetime;
using Xunit;

namespace TelroTo.Modules.Core.Tests
{
    /// <summary>
    /// The host registers the modules it finds beside TelroTo.Modules.dll: the built Core module DLL is
    /// copied there with this test, as it is beside the service's exe.
    /// </summary>
    public class CoreModuleRegistrationTests
    {
        [Fact]
        public void The_core_module_is_registered_from_its_DLL_and_initializes_with_the_host_services()
        {
            // RegisterGusModules looks beside TelroTo.Modules.dll, which the test runner may have copied apart.
            var moduleFile = Path.Combine(Path.GetDirectoryName(typeof(Module).Assembly.Location), "TelroTo.Modules.Core.dll");
            // copied records whether this test created the file, so cleanup deletes only a copy it
            // made and never a DLL the build put there.
            var copied = !File.Exists(moduleFile);
            if (copied)
            {
                File.Copy(typeof(CoreModule).Assembly.Location, moduleFile);
            }
            var configurationPath = Path.Combine(GlobalConstants.GetProgramDataFolderUpdaterService(), "TelroTo.Modules.xml");
            // Prior content is kept so the file can be restored afterwards; null means the file is
            // deleted instead.
            var saved = File.Exists(configurationPath) ? File.ReadAllText(configurationPath) : null;
            try
            {
                // The host services are registered before RegisterGusModules so the module can
                // resolve them when it initializes.
                IUnityContainer container = new UnityContainer();
                container.RegisterType<ILogHelperFactory, LogHelperFactory>(new ContainerControlledLifetimeManager());
                container.RegisterType<IPublisher, Publisher>(new ContainerControlledLifetimeManager());
                container.RegisterType<IDataObfuscator, DataObfuscator>(new ContainerControlledLifetimeManager());
                container.RegisterInstance<IMasterGusParameters>(new MasterGusParameters(null));
                container.RegisterInstance<IUpdaterServiceParameters>(new UpdaterServiceParameters(null, null));

                container.RegisterGusModules();

                // Assert.Single also requires that discovery finds exactly one module, so any
                // extra module DLL in the folder fails the test.
                var module = Assert.Single(container.ResolveAll<IModule>());
                Assert.Equal("CoreModule", module.Name);
                // The Core services are resolved only after Initialize, whose success is read back
                // through State.
                module.Initialize();
                Assert.Equal(ModuleState.Initialized, module.State);
                // The modules and the engine resolve the Core services by the types they were compiled against.
                Assert.IsType<Diagnostics.DiagnosticService>(container.Resolve<Services.IDiagnosticService>());
                Assert.All(new[]
                {
                    typeof(Services.IApplicationService), typeof(Services.ISystemInformationService), typeof(Services.IMachineInformationService),
                    typeof(Services.ILantedorSoftwareService), typeof(Services.IAuthenticationService), typeof(Services.ISecurityCenterHubManager),
                    typeof(Facades.IUpdaterServiceFacade), typeof(Factories.IGusWebServiceFactory), typeof(Factories.IDownloadCenterServiceFactory)
                }, type => Assert.NotNull(container.Resolve(type)));
            }
            finally
            {
                if (copied)
                    File.Delete(moduleFile);
                if (saved != null)
                    File.WriteAllText(configurationPath, saved);
                else
                    File.Delete(configurationPath);
            }
        }
    }
}
