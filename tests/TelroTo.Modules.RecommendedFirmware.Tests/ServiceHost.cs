/*
 * Starts the recommended firmware tests' module host the way the service starts. It starts HTTP
 * servers for the directory and the report service at the addresses CoreSettingsProvider gives. It
 * registers the service's dependencies in Unity, initializes every module in the order the
 * container returns them, builds the static AutoMapper configuration and then loads the modules.
 * Dispose unloads the modules, disposes the hub manager and both servers, and restores or deletes
 * the module configuration file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using AutoMapper;
using Newtonsoft.Json.Linq;
using PlatformServer;
using ReportService;
using TelroTo.Business.Model;
using TelroTo.Common.Constants;
using TelroTo.Common.Helpers;
using TelroTo.Common.Logging;
using TelroTo.Common.Xml.Serializers;
using TelroTo.Modules.AutoMapper;
using TelroTo.Modules.Core.Providers;
using TelroTo.Modules.Core.Services;
using TelroTo.Modules.Extensions;
using Unity;
using Unity.Lifetime;

namespace TelroTo.Modules.RecommendedFirmware.Tests
{
    /// <summary>
    /// Does what the service does at its start: registers its own services, loads the module DLLs found
    /// beside TelroTo.Modules.dll (the build puts them there), initializes and loads each module, with the
    /// directory and the online services as stand-ins on free ports of this machine.
    /// </summary>
    public sealed class ServiceHost : IDisposable
    {
        /// <summary>
        /// The module configuration file. Its content is saved at start and put back by Dispose.
        /// </summary>
        private readonly string _configurationPath = Path.Combine(GlobalConstants.GetProgramDataFolderUpdaterService(), "TelroTo.Modules.xml");
        /// <summary>
        /// Null when the file did not exist at start, which makes Dispose delete whatever the
        /// modules wrote.
        /// </summary>
        private readonly string _savedConfiguration;

        /// <summary>
        /// isMaster sets the master flag that the modules read from IMasterGusParameters.
        /// </summary>
        public ServiceHost(JObject directory, bool isMaster = true)
        {
            // The stand-ins listen where the service's settings (appSettings TelroTo.Core.*, by default this
            // machine) point the Core module's proxies.
            var settings = new CoreSettingsProvider();
            Platform = new PlatformServerStandIn(settings.SecurityCenterAddress.AbsoluteUri, directory);
            Platform.Start();
            // A GUID-named folder under the temp directory keeps each host's received reports
            // apart.
            Reports = new ReportServiceStandIn(settings.SystemReportServiceAddress.AbsoluteUri, Path.Combine(Path.GetTempPath(), "RecommendedFirmwareTests", Guid.NewGuid().ToString("N")));
            Reports.Start();
            // The file is only saved here, not deleted, so the modules start with whatever
            // configuration is already on disk.
            _savedConfiguration = File.Exists(_configurationPath) ? File.ReadAllText(_configurationPath) : null;

            Container = new UnityContainer();
            Container.RegisterType<ILogHelperFactory, LogHelperFactory>(new ContainerControlledLifetimeManager());
            Container.RegisterType<IPublisher, Publisher>(new ContainerControlledLifetimeManager());
            Container.RegisterType<IDataObfuscator, DataObfuscator>(new ContainerControlledLifetimeManager());
            Container.RegisterType<IMappingHelper, MappingHelper>(new ContainerControlledLifetimeManager());
            Container.RegisterType<ISerializationManager, SerializationManager>(new ContainerControlledLifetimeManager());
            Container.RegisterType<IVersionedXmlSerializer, VersionedXmlSerializer>(new ContainerControlledLifetimeManager());
            // The token is read from the directory's "ServerAdminToken" property, so calls from
            // the modules match the server.
            Container.RegisterInstance<IMasterGusParameters>(new MasterGusParameters(null) { IsMaster = isMaster, ServerAdminWebToken = (string)directory["ServerAdminToken"] });
            Container.RegisterInstance<IUpdaterServiceParameters>(new UpdaterServiceParameters(null, null));
            Container.RegisterGusModules();

            // Modules initialize in the order the container returns them. Here no module gets a
            // callback between steps.
            Modules = Container.ResolveAll<IModule>().ToList();
            foreach (var module in Modules)
            {
                module.Initialize();
            }

            var profiles = Container.ResolveAll<Profile>().Select(p => p.GetType()).ToList();
            // The AutoMapper configuration is static, so it is reset before each host initializes
            // it with the profiles the modules just registered.
            Mapper.Reset();
            Mapper.Initialize(c =>
            {
                c.AddProfile<ModuleAutoMapperProfile>();
                profiles.ForEach(c.AddProfile);
            });
            // Load runs after the mapper is built, so mappings work during load.
            foreach (var module in Modules)
            {
                module.Load();
            }
        }

        public IUnityContainer Container { get; }
        public List<IModule> Modules { get; }
        public PlatformServerStandIn Platform { get; }
        public ReportServiceStandIn Reports { get; }

        public void Dispose()
        {
            // Unload runs while both servers are still listening.
            foreach (var module in Modules)
            {
                module.Unload();
            }
            // The hub manager polls the directory until it is disposed.
            Container.Resolve<ISecurityCenterHubManager>().Dispose();
            // Both servers always exist in this host, so they are disposed without null checks.
            Platform.Dispose();
            Reports.Dispose();
            // A saved null means the file was absent at start, so it is deleted instead of
            // rewritten.
            if (_savedConfiguration != null)
                File.WriteAllText(_configurationPath, _savedConfiguration);
            else
                File.Delete(_configurationPath);
        }
    }
}
