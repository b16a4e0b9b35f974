/*
 * Sets up the download module in two phases driven by the base module. OnInitialize registers the
 * helper, manager, repository, business and service types with the dependency resolver. The four
 * file-backed managers are built by factory lambdas because they also take a folder path: the
 * cache folder for the request and download managers, and the settings folder for the two cleanup
 * settings managers. It then hands the two service interfaces to RegisterService. OnLoad needs
 * those registrations: it resolves the four managers and calls Load on each. Unload and dispose do
 * nothing.
 */
using TelroTo.Common.Constants;
using TelroTo.Common.Helpers;
using TelroTo.Common.Logging;
using TelroTo.Common.Xml.Serializers;
using TelroTo.Modules.Download.AutoMapper;
using TelroTo.Modules.Download.Business;
using TelroTo.Modules.Download.Helpers;
using TelroTo.Modules.Download.Managers;
using TelroTo.Modules.Download.Proxies.Gus.Factories;
using TelroTo.Modules.Download.Repositories;
using TelroTo.Modules.Download.Services;
using TelroTo.Modules.DependencyResolver;

namespace TelroTo.Modules.Download
{
    public class DownloadModule : Module
    {
        #region Properties
        /// <summary>
        /// Fixed module name; the AutoMapper profile key below repeats it as a prefix.
        /// </summary>
        public override string Name => "DownloadModule";
        #endregion

        #region Constructors
        public DownloadModule(ILogHelperFactory logHelperFactory, IDependencyResolver dependencyResolver)
            : base(logHelperFactory, dependencyResolver)
        {
        }
        #endregion

        #region Methods
        protected override void OnInitialize()
        {
            // Registered against the AutoMapper Profile base type under a named key rather than as
            // that type's default registration, so the key is what tells this module's profile
            // apart from other Profile registrations.
            DependencyResolver.RegisterType<global::AutoMapper.Profile, SerializationAutoMapperProfile>("DownloadModule_SerializationAutoMapperProfile");

            DependencyResolver.RegisterType<IDownloadHelper, DownloadHelper>();
            DependencyResolver.RegisterType<IGusServiceProxyFactory, GusServiceProxyFactory>();

            // A factory lambda is used because the constructor also takes
            // GlobalConstants.CacheFolderPath, which is a plain value rather than a resolved type;
            // the other three arguments are resolved from the same resolver when the manager is
            // built.
            DependencyResolver.RegisterType<IDownloadRequestManager, DownloadRequestManager>(r => new DownloadRequestManager(r.Resolve<ILogHelperFactory>(),
                                                                                                                             r.Resolve<IMappingHelper>(),
                                                                                                                             r.Resolve<IVersionedXmlSerializer>(),
                                                                                                                             GlobalConstants.CacheFolderPath));
            DependencyResolver.RegisterType<ISerializationManager, SerializationManager>();
            // Built the same way as the request manager and given the same cache folder path, so
            // both managers work under one folder.
            DependencyResolver.RegisterType<IDownloadManager, DownloadManager>(r => new DownloadManager(r.Resolve<ILogHelperFactory>(),
                                                                                                        r.Resolve<IMappingHelper>(),
                                                                                                        r.Resolve<IVersionedXmlSerializer>(),
                                                                                                        GlobalConstants.CacheFolderPath));
            // Both cleanup settings managers take the settings folder path instead of the cache
            // folder path.
            DependencyResolver.RegisterType<IDownloadModuleCleanupSettingsManager, DownloadModuleCleanupSettingsManager>(r => new DownloadModuleCleanupSettingsManager(r.Resolve<ILogHelperFactory>(),
                                                                                                                                                                   r.Resolve<IMappingHelper>(),
                                                                                                                                                                   r.Resolve<IVersionedXmlSerializer>(),
                                                                                                                                                                   GlobalConstants.SettingsFolderPath));
            DependencyResolver.RegisterType<IDownloadCacheCleanupSettingsManager, DownloadCacheCleanupSettingsManager>(r => new DownloadCacheCleanupSettingsManager(r.Resolve<ILogHelperFactory>(),
                                                                                                                                                                 r.Resolve<IMappingHelper>(),
                                                                                                                                                                 r.Resolve<IVersionedXmlSerializer>(),
                                                                                                                                                                 GlobalConstants.SettingsFolderPath));
            DependencyResolver.RegisterType<IDownloadModuleStateManager, DownloadModuleStateManager>();

            // Each repository in this module wraps one manager and forwards its calls to it.
            DependencyResolver.RegisterType<IDownloadRequestRepository, DownloadRequestRepository>();
            DependencyResolver.RegisterType<IDownloadRepository, DownloadRepository>();
            DependencyResolver.RegisterType<IDownloadModuleStateRepository, DownloadModuleStateRepository>();
            DependencyResolver.RegisterType<IDownloadModuleCleanupSettingRepository, DownloadModuleCleanupSettingsRepository>();
            DependencyResolver.RegisterType<IDownloadCacheCleanupSettingRepository, DownloadCacheCleanupSettingsRepository>();

            DependencyResolver.RegisterType<IDownloadBusiness, DownloadBusiness>();
            DependencyResolver.RegisterType<IDownloadCacheBusiness, DownloadCacheBusiness>();
            DependencyResolver.RegisterType<IDownloadSettingsBusiness, DownloadSettingsBusiness>();
            DependencyResolver.RegisterType<IDownloadModuleCleanupBusiness, DownloadModuleCleanupBusiness>();

            DependencyResolver.RegisterType<IDownloadService, DownloadService>();
            DependencyResolver.RegisterType<IDownloadCleanupService, DownloadCleanupService>();

            // Only these two service interfaces are passed to RegisterService; every other type
            // here is only registered with the resolver.
            RegisterService(typeof(IDownloadService));
            RegisterService(typeof(IDownloadCleanupService));
        }

        protected override void OnLoad()
        {
            // Loads run in this order: requests, downloads, module cleanup settings, then cache
            // cleanup settings.
            DependencyResolver.Resolve<IDownloadRequestManager>().Load();
            DependencyResolver.Resolve<IDownloadManager>().Load();
            DependencyResolver.Resolve<IDownloadModuleCleanupSettingsManager>().Load();
            DependencyResolver.Resolve<IDownloadCacheCleanupSettingsManager>().Load();
        }

        /// <summary>
        /// Nothing is released on unload or dispose; this class adds no fields of its own.
        /// </summary>
        protected override void OnUnload()
        {
        }

        protected override void Dispose(bool disposing)
        {
        }
        #endregion
    }
}
