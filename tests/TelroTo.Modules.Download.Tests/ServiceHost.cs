/*
 * Sets up a full module host for the download tests the way the service starts. It keeps the
 * download cache lists and the module configuration file so later steps can change them freely. It
 * optionally starts local HTTP servers for the directory and the report service. It registers the
 * service's own dependencies in a Unity container, then initializes every module with CoreModule
 * first, builds the AutoMapper configuration and loads the modules. Dispose runs these steps in
 * reverse: it unloads the modules, stops the polling hub manager and the servers, and puts back or
 * removes every file the constructor touched.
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

namespace TelroTo.Modules.Download.Tests
{
    /// <summary>
    /// Does what the service does at its start: registers its own services, loads the module DLLs found
    /// beside TelroTo.Modules.dll (the build puts them there), initializes and loads each module, with the
    /// directory and the online services as stand-ins on free ports of this machine.
    /// </summary>
    public sealed class ServiceHost : IDisposable
    {
        /// <summary>
        /// Path of the module configuration file that the modules read. The constructor saves its
        /// content and Dispose writes it back.
        /// </summary>
        private readonly string _configurationPath = Path.Combine(GlobalConstants.GetProgramDataFolderUpdaterService(), "TelroTo.Modules.xml");
        /// <summary>
        /// Content of the configuration file before this host started, or null if there was no
        /// file; a null value makes Dispose delete the file.
        /// </summary>
        private readonly string _savedConfiguration;

        /// <summary>
        /// Cache file names under GlobalConstants.CacheFolderPath that hold the download lists.
        /// </summary>
        private static readonly string[] CacheFiles = { "DownloadList.xml", "DownloadRequestList.xml" };
        /// <summary>
        /// Maps the full cache file path to its earlier content. A null value means the file did
        /// not exist, so Dispose deletes it instead of rewriting it.
        /// </summary>
        private readonly Dictionary<string, string> _savedCache = new Dictionary<string, string>();

        /// <summary>
        /// The optional arguments let a test change the setup. afterCore runs once CoreModule is
        /// initialized and can replace its registrations, parameters edits the
        /// UpdaterServiceParameters before they are registered, internet replaces the default
        /// setting, servers set to false skips both HTTP servers, and freshCache set to false keeps
        /// the existing lists and configuration.
        /// </summary>
        public ServiceHost(JObject directory, bool isMaster = true, Action<IUnityContainer> afterCore = null, Action<UpdaterServiceParameters> parameters = null, InternetCheckerSetting internet = null, bool servers = true, bool freshCache = true)
        {
            // The download lists live in the service's cache folder; the test keeps what it finds there.
            foreach (var file in CacheFiles)
            {
                var path = Path.Combine(GlobalConstants.CacheFolderPath, file);
                // The content is read before the optional delete, so Dispose can restore it
                // whatever freshCache was. File.Delete does not throw when the file is already
                // absent.
                _savedCache[path] = File.Exists(path) ? File.ReadAllText(path) : null;
                // Each host starts from empty lists unless it is to find what an earlier host left.
                if (freshCache)
                    File.Delete(path);
            }
            // The stand-ins listen where the service's settings (appSettings TelroTo.Core.*, by default this
            // machine) point the Core module's proxies.
            var settings = new CoreSettingsProvider();
            // With servers set to false, Platform and Reports stay null, which is why Dispose
            // disposes them with the ?. operator.
            if (servers)
            {
                // The directory JObject is the data this server returns.
                Platform = new PlatformServerStandIn(settings.SecurityCenterAddress.AbsoluteUri, directory);
                Platform.Start();
                // Each host gets its own folder under the temp directory, named with a new GUID,
                // so two hosts never share received reports.
                Reports = new ReportServiceStandIn(settings.SystemReportServiceAddress.AbsoluteUri, Path.Combine(Path.GetTempPath(), "DownloadTests", Guid.NewGuid().ToString("N")));
                Reports.Start();
            }
            // The file is read before the delete below, so Dispose can restore it even when
            // freshCache removed it.
            _savedConfiguration = File.Exists(_configurationPath) ? File.ReadAllText(_configurationPath) : null;
            // A module configuration another test assembly left (one disabling the download module) does not count.
            if (freshCache)
                File.Delete(_configurationPath);

            // Most services are registered as container-controlled singletons, so every module
            // resolves the same instance of each.
            Container = new UnityContainer();
            Container.RegisterType<ILogHelperFactory, LogHelperFactory>(new ContainerControlledLifetimeManager());
            Container.RegisterType<IPublisher, Publisher>(new ContainerControlledLifetimeManager());
            Container.RegisterType<IDataObfuscator, DataObfuscator>(new ContainerControlledLifetimeManager());
            Container.RegisterType<IMappingHelper, MappingHelper>(new ContainerControlledLifetimeManager());
            Container.RegisterType<ISerializationManager, SerializationManager>(new ContainerControlledLifetimeManager());
            Container.RegisterType<IVersionedXmlSerializer, VersionedXmlSerializer>(new ContainerControlledLifetimeManager());
            // The admin token comes from the directory JObject's "ServerAdminToken" property, so
            // the modules' calls carry the same token the HTTP server is given.
            Container.RegisterInstance<IMasterGusParameters>(new MasterGusParameters(null) { IsMaster = isMaster, ServerAdminWebToken = (string)directory["ServerAdminToken"] });
            var updaterServiceParameters = new UpdaterServiceParameters(null, null);
            // The callback edits the instance in place before it is registered, so the modules
            // only ever see the edited values.
            parameters?.Invoke(updaterServiceParameters);
            Container.RegisterInstance<IUpdaterServiceParameters>(updaterServiceParameters);
            // Unless the test passes its own setting, the internet is marked as disabled.
            Container.RegisterInstance<IInternetCheckerSetting>(internet ?? new InternetCheckerSetting(null) { InternetDisabled = true });
            Container.RegisterType<TelroTo.Business.Signing.IFileSigningManager, TelroTo.Business.Signing.FileSigningManager>(new ContainerControlledLifetimeManager());
            Container.RegisterType<TelroTo.Business.IBlobServiceFactory, TelroTo.Business.BlobServiceFactory>(new ContainerControlledLifetimeManager());
            Container.RegisterType<TelroTo.Business.IGusServiceFactory, TelroTo.Business.GusServiceFactory>(new ContainerControlledLifetimeManager());
            Container.RegisterType<TelroTo.Business.INetworkServiceFactory, TelroTo.Business.NetworkServiceFactory>(new ContainerControlledLifetimeManager());
            Container.RegisterType<TelroTo.Business.Interfaces.IPeerFinder, TelroTo.Business.PeerFinder>(new ContainerControlledLifetimeManager());
            Container.RegisterType<TelroTo.Business.Helpers.IFileHelper, TelroTo.Business.Helpers.FileHelper>(new ContainerControlledLifetimeManager());
            Container.RegisterType<TelroTo.Business.Helpers.IWaitHelper, TelroTo.Business.Helpers.WaitHelper>(new ContainerControlledLifetimeManager());
            Container.RegisterType<TelroTo.Business.Helpers.ISecurityCenterInfoManagerResolver, TelroTo.Business.Helpers.SecurityCenterInfoManagerResolver>(new ContainerControlledLifetimeManager());
            // RegisterGusModules registers the modules whose DLLs sit beside TelroTo.Modules.dll.
            // ResolveAll below creates them.
            Container.RegisterGusModules();

            // The Core module first, as the others rest on it.
            Modules = Container.ResolveAll<IModule>().OrderBy(m => m.Name != "CoreModule").ToList();
            // OrderBy on a bool puts false before true, so CoreModule comes first. The sort is
            // stable, so the other modules keep the order the container returned.
            foreach (var module in Modules)
            {
                module.Initialize();
                if (module.Name == "CoreModule")
                {
                    // The callback runs after CoreModule registers its services but before any
                    // other module initializes. A registration it makes therefore replaces Core's
                    // registration for every later module.
                    afterCore?.Invoke(Container);
                }
            }

            // Profiles are collected only after all modules are initialized, because the modules
            // register their AutoMapper profiles during Initialize.
            var profiles = Container.ResolveAll<Profile>().Select(p => p.GetType()).ToList();
            // Mapper is AutoMapper's static configuration. Reset clears the configuration left by
            // an earlier host so that Initialize is allowed to run again.
            Mapper.Reset();
            Mapper.Initialize(c =>
            {
                c.AddProfile<ModuleAutoMapperProfile>();
                profiles.ForEach(c.AddProfile);
            });
            // Load runs only after the mapper is configured, so any mapping a module does while
            // loading finds its profiles.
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
            // Modules are unloaded first, while the servers are still up, so calls made during
            // unload can still reach them.
            foreach (var module in Modules)
            {
                module.Unload();
            }
            // The hub manager polls the directory until it is disposed.
            Container.Resolve<ISecurityCenterHubManager>().Dispose();
            // The null-conditional dispose covers hosts built with servers set to false.
            Platform?.Dispose();
            Reports?.Dispose();
            // Each cache file goes back to its content from before this host started, or is
            // deleted if it did not exist then.
            foreach (var saved in _savedCache)
            {
                if (saved.Value != null)
                    File.WriteAllText(saved.Key, saved.Value);
                else
                    File.Delete(saved.Key);
            }
            // The configuration file is restored the same way, so the next host or test assembly
            // finds the earlier state.
            if (_savedConfiguration != null)
                File.WriteAllText(_configurationPath, _savedConfiguration);
            else
                File.Delete(_configurationPath);
        }
    }
}
