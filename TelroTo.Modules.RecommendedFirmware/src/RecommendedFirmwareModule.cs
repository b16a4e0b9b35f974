/*
 * Wires the recommended-firmware module into the dependency resolver and loads its settings.
 * OnInitialize registers the AutoMapper profiles, business classes, repository, settings manager
 * and service. OnLoad then resolves the settings manager and calls Load, so later reads through
 * the repository and business layer work on loaded settings.
 */
using AutoMapper;
using TelroTo.Common.Helpers;
using TelroTo.Common.Logging;
using TelroTo.Common.Xml.Serializers;
using TelroTo.Modules.DependencyResolver;
using TelroTo.Modules.RecommendedFirmware.AutoMapper;
using TelroTo.Modules.RecommendedFirmware.Business;
using TelroTo.Modules.RecommendedFirmware.Managers;
using TelroTo.Modules.RecommendedFirmware.Managers.Models.Settings.Serialization.V1;
using TelroTo.Modules.RecommendedFirmware.Repositories;
using TelroTo.Modules.RecommendedFirmware.Services;

namespace TelroTo.Modules.RecommendedFirmware
{
    public class RecommendedFirmwareModule : Module
    {
        //Constructor to respect
        public RecommendedFirmwareModule(ILogHelperFactory logHelperFactory, IDependencyResolver dependencyResolver)
            : base(logHelperFactory, dependencyResolver)
        {
        }

        public override string Name
        {
            get { return "RecommendedFirmwareModule"; }
        }

        protected override void OnInitialize()
        {
            #region AutoMapperProfile

            // Each profile is registered under the Profile type with its own module-prefixed name,
            // which is how the three registrations are told apart.
            DependencyResolver.RegisterType<Profile, SecurityCenterProxyAutoMapperProfile>("RecommendedFirmwareModule_SecurityCenterProxyAutoMapperProfile");
            DependencyResolver.RegisterType<Profile, SystemReportProxyAutoMapperProfile>("RecommendedFirmwareModule_SystemReportProxyAutoMapperProfile");
            DependencyResolver.RegisterType<Profile, SerializationAutoMapperProfile>("RecommendedFirmwareModule_SerializationAutoMapperProfile");

            #endregion

            #region Business

            DependencyResolver.RegisterType<IReportBusiness, ReportBusiness>();
            DependencyResolver.RegisterType<IRecommendedFirmwareSettingsBusiness, RecommendedFirmwareSettingsBusiness>();

            #endregion

            #region Repositories

            DependencyResolver.RegisterType<IRecommendedFirmwareSettingsRepository, RecommendedFirmwareSettingsRepository>();

            #endregion

            #region Managers

            // Registered through a factory because the manager's constructor also takes the
            // settings folder path, a string that cannot be resolved by type.
            DependencyResolver.RegisterType<IRecommendedFirmwareSettingsManager, RecommendedFirmwareSettingsManager>(resolver => new RecommendedFirmwareSettingsManager(resolver.Resolve<ILogHelperFactory>(), resolver.Resolve<IMappingHelper>(), resolver.Resolve<IVersionedXmlSerializer>(), Common.Constants.GlobalConstants.SettingsFolderPath));
            #endregion

            #region Service

            DependencyResolver.RegisterType<IRecommendedFirmwareService, RecommendedFirmwareService>();
            // Besides the type registration, the service interface is also handed to the module
            // base through RegisterService.
            RegisterService(typeof(IRecommendedFirmwareService));

            #endregion
        }

        protected override void OnLoad()
        {
            // This resolution goes through the factory registered in OnInitialize, so that
            // registration has to happen before load.
            var recommendedFirmwareSettingsManager = DependencyResolver.Resolve<IRecommendedFirmwareSettingsManager>();
            recommendedFirmwareSettingsManager.Load();
        }

        protected override void OnUnload()
        {
        }

        protected override void Dispose(bool disposing)
        {
        }
    }
}
