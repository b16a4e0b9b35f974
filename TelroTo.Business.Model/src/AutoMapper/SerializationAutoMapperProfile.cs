/*
 * Registers AutoMapper maps between the versioned serialization types and the business model
 * types, so stored settings documents can be read into the model and written back. The constructor
 * adds two-way conversions between Version and string, then calls one configuration method per
 * document kind and version. The V1 update-service and master parameter methods map only from
 * serialized form to model. The V2 update-service method maps in both directions, and the
 * model-to-document map stamps the output as version 2. Members that a source version lacks are
 * ignored or given fixed defaults, so the model is filled in consistently whichever version was
 * read.
 */
namespace TelroTo.Business.Model.AutoMapper
{
    using System;

    using global::AutoMapper;

    using TelroTo.Business.Model.Serialization.MasterGusParameters.V1;
    using TelroTo.Business.Model.Serialization.UpdateServiceParameters.V1;
    using TelroTo.Business.Model.Serialization.UpdateServiceParameters.V2;

    public partial class SerializationAutoMapperProfile : Profile
    {
        /// <summary>
        /// All of these calls only register maps on this profile. AutoMapper builds them when a
        /// configuration is created from the profile, so the order of the calls does not decide
        /// which map is used.
        /// </summary>
        public SerializationAutoMapperProfile()
        {
            // A null Version becomes a null string rather than causing an exception. For example,
            // 1.2.3 becomes "1.2.3".
            this.CreateMap<Version, string>()
                .ConstructUsing((version, context) =>
                {
                    if (version == null)
                    {
                        return null;
                    }

                    return version.ToString();
                });

            // Version.TryParse fails on null, empty or malformed text, so "1.2.3" becomes a
            // Version while "abc" or null becomes a null Version rather than an error.
            this.CreateMap<string, Version>()
                .ConstructUsing((s, context) => Version.TryParse(s, out var version) ? version : null);

            // Updater Service Parameters - V1
            this.ConfigureUpdateServiceParametersV1();

            // Updater Service Parameters - V2
            this.ConfigureUpdateServiceParametersV2();

            // Master GUS Parameters - V1
            this.ConfigureMasterGusParametersV1();

            // Master GUS Parameters - V2
            this.ConfigureMasterGusParametersV2();
            this.ConfigureInternetCheckerSettingV1();
            this.ConfigurePinnedCertificateV1();
            this.ConfigureInstallationRequestV1();
            this.ConfigureProductBlueprintListV1();
            this.ConfigureProductListV2();
            this.ConfigureSlaveListV2();
            this.ConfigureServerListV1();
            this.ConfigureUpdateListV2();
            this.ConfigureSlaveEnrollmentRequestListV1();
            this.ConfigureInstallationInformationV1();
            this.ConfigureLocalMachineInformationV1();
            this.ConfigureSlaveBackupListV1();
            this.ConfigureServiceInformationV1();
            this.ConfigureUpdateRequestListV2();
            this.ConfigureCoreCleanupSettingsV1();
            this.ConfigureCompatibilityAlertListV1();
        }

        // -----------------------------------------------------------------------------------------
        // Updater Service Parameters
        // -----------------------------------------------------------------------------------------

        private void ConfigureUpdateServiceParametersV1()
        {
            // Maps the V1 document into the model. Members V1 lacks are ignored so they keep what
            // the constructor set. EnableCertificateGeneration is always true whatever the source
            // holds. Because no model-to-V1 map is registered, V1 data can be read but is written
            // back only through the V2 maps.
            this.CreateMap<Serialization.UpdateServiceParameters.V1.UpdaterServiceParameters, Business.Model.UpdaterServiceParameters>()
                .ConstructUsing(x => new Business.Model.UpdaterServiceParameters(null, null))
                .ForMember(dest => dest.CertificateThumbprint, opt => opt.Ignore())
                .ForMember(dest => dest.EnableCertificateGeneration, opt => opt.MapFrom(x => true))
                .ForMember(dest => dest.OnlineGpackFolderPath, opt => opt.Ignore())
                .ForMember(dest => dest.SharedGpackFolderPath, opt => opt.Ignore())
                .ForMember(dest => dest.EnrollmentState, opt => opt.Ignore()) // Since V2
                .ForMember(dest => dest.WebProxy, opt => opt.Ignore()) // Since V3
                .AfterMap((src, dest) =>
                {
                    // EnrollmentState is skipped in the member mapping and set here after mapping,
                    // so any document read as V1 comes out with enrollment state None.
                    dest.EnrollmentState = Model.SlaveEnrollmentState.None;
                });

            // The custom converter does the whole conversion, so no per-member configuration
            // applies to this pair.
            this.CreateMap<Serialization.UpdateServiceParameters.V1.MasterGus, Business.Model.MasterGus>()
                .ConvertUsing(new MasterGusV1Converter());

            // Active is ignored, so the model's Active value is whatever its constructor leaves.
            this.CreateMap<Serialization.UpdateServiceParameters.V1.PeerConfiguration, Business.Model.PeerConfiguration>()
                .ForMember(x => x.Active, opt => opt.Ignore()); // Specific to V2

            // These maps rely on AutoMapper matching members by name, so renaming a member on
            // either side silently leaves it unmapped unless configuration validation is run.
            this.CreateMap<Serialization.UpdateServiceParameters.V1.DownloadSettings, Model.DownloadSettings>();
            this.CreateMap<Serialization.UpdateServiceParameters.V1.SystemIdInformation, Model.SystemIdInformation>();
            this.CreateMap<Serialization.UpdateServiceParameters.V1.CollectionPolicyInformation, Model.CollectionPolicyInformation>();
            this.CreateMap<Serialization.UpdateServiceParameters.V1.LogInformation, Model.LogInformation>();
            this.CreateMap<Serialization.UpdateServiceParameters.V1.GusServiceUserCredentials, Model.GusServiceUserCredentials>();
        }

        /// <summary>
        /// Registers V2 maps in both directions, so a model read from V1 or V2 can be written out
        /// as V2 and read back.
        /// </summary>
        private void ConfigureUpdateServiceParametersV2()
        {
            // Updater Service Parameters
            this.CreateMap<Serialization.UpdateServiceParameters.V2.UpdaterServiceParameters, Business.Model.UpdaterServiceParameters>()
                .ConstructUsing(x => new Business.Model.UpdaterServiceParameters(null, null))
                .ForMember(dest => dest.OnlineGpackFolderPath, opt => opt.Ignore())
                .ForMember(dest => dest.SharedGpackFolderPath, opt => opt.Ignore());

            // SerializerVersion is not copied from the model. AfterMap sets it to 2, so every
            // document written through this map carries version 2.
            this.CreateMap<Business.Model.UpdaterServiceParameters, Serialization.UpdateServiceParameters.V2.UpdaterServiceParameters>()
                .ForMember(x => x.SerializerVersion, opt => opt.Ignore())
                .AfterMap((src, dest) => { dest.SerializerVersion = 2; });

            // Master GUS
            this.CreateMap<Serialization.UpdateServiceParameters.V2.MasterGus, Business.Model.MasterGus>();
            // The model-to-V2 MasterGus map is member-by-member. The V1 direction instead goes
            // through the custom converter.
            this.CreateMap<Business.Model.MasterGus, Serialization.UpdateServiceParameters.V2.MasterGus>();

            // Peer configuration
            this.CreateMap<Serialization.UpdateServiceParameters.V2.PeerConfiguration, Business.Model.PeerConfiguration>()
                .ForMember(x => x.Active, opt => opt.Ignore());

            // Unlike the read direction, no member is ignored on the way out.
            this.CreateMap<Business.Model.PeerConfiguration, Serialization.UpdateServiceParameters.V2.PeerConfiguration>();

            // Download Settings
            this.CreateMap<Serialization.UpdateServiceParameters.V2.DownloadSettings, Model.DownloadSettings>();
            // Each settings type has a pair of maps, one per direction. Removing either map breaks
            // reading or writing of the nested object.
            this.CreateMap<Model.DownloadSettings, Serialization.UpdateServiceParameters.V2.DownloadSettings>();

            // System ID Information
            this.CreateMap<Serialization.UpdateServiceParameters.V2.SystemIdInformation, Model.SystemIdInformation>();
            this.CreateMap<Model.SystemIdInformation, Serialization.UpdateServiceParameters.V2.SystemIdInformation>();

            // Collections Policy Information
            this.CreateMap<Serialization.UpdateServiceParameters.V2.CollectionPolicyInformation, Model.CollectionPolicyInformation>();
            this.CreateMap<Model.CollectionPolicyInformation, Serialization.UpdateServiceParameters.V2.CollectionPolicyInformation>();

            // Enrollment state
            this.CreateMap<Serialization.UpdateServiceParameters.V2.SlaveEnrollmentState, Model.SlaveEnrollmentState>();
            this.CreateMap<Model.SlaveEnrollmentState, Serialization.UpdateServiceParameters.V2.SlaveEnrollmentState>();

            // Log
            this.CreateMap<Serialization.UpdateServiceParameters.V2.LogInformation, Model.LogInformation>();
            this.CreateMap<Model.LogInformation, Serialization.UpdateServiceParameters.V2.LogInformation>();

            // GUS Service user keys
            this.CreateMap<Serialization.UpdateServiceParameters.V2.GusServiceUserCredentials, Model.GusServiceUserCredentials>();
            this.CreateMap<Model.GusServiceUserCredentials, Serialization.UpdateServiceParameters.V2.GusServiceUserCredentials>();

            // Download state
            this.CreateMap<Serialization.UpdateServiceParameters.V2.DownloadState, Common.DownloadState>();
            // The model side of DownloadState lives in the Common namespace, not in Model like the
            // other pairs.
            this.CreateMap<Common.DownloadState, Serialization.UpdateServiceParameters.V2.DownloadState>();

            // Gus Error Code
            this.CreateMap<Serialization.UpdateServiceParameters.V2.GusErrorCode, Model.GusErrorCode>();
            this.CreateMap<Model.GusErrorCode, Serialization.UpdateServiceParameters.V2.GusErrorCode>();

            // Web proxy
            this.CreateMap<Serialization.UpdateServiceParameters.V2.WebProxy, Model.WebProxy>();
            this.CreateMap<Model.WebProxy, Serialization.UpdateServiceParameters.V2.WebProxy>();

            // User credentials
            this.CreateMap<Serialization.UpdateServiceParameters.V2.UserCredentials, Model.UserCredentials>()
                .ForMember(x => x.Password, opt => opt.MapFrom(y => y.Key));

            // The serialized Key and the model Password carry the same value, one name on each
            // side. This pair and its read counterpart must change together, or the value is lost
            // on a round trip.
            this.CreateMap<Model.UserCredentials, Serialization.UpdateServiceParameters.V2.UserCredentials>()
                .ForMember(x => x.Key, opt => opt.MapFrom(y => y.Password));
        }

        // -----------------------------------------------------------------------------------------
        // Master GUS Parameters
        // -----------------------------------------------------------------------------------------

        private void ConfigureMasterGusParametersV1()
        {
            // V1 master documents lack several members, which are ignored and left as the
            // constructor set them. MaxRequestForwards is always 2 for V1 input whatever the
            // source holds. The model is constructed with a null argument, as in the
            // update-service maps.
            this.CreateMap<Serialization.MasterGusParameters.V1.MasterGusParameters, Model.MasterGusParameters>()
                .ForMember(dest => dest.IsScGusIntegrationDisabled, opt => opt.Ignore())
                .ForMember(dest => dest.UseMainAsProxy, opt => opt.Ignore())
                .ForMember(dest => dest.ServerAdminWebToken, opt => opt.Ignore())
                .ForMember(dest => dest.ServerAddresses, opt => opt.Ignore())
                .ForMember(dest => dest.MaxRequestForwards, opt => opt.MapFrom((parameters, _) => 2))
                .ConstructUsing(x => new Model.MasterGusParameters(null));

            // These unqualified source types resolve through the using directives. If a type with
            // the same name is added to another imported namespace, the reference becomes
            // ambiguous.
            this.CreateMap<ServerAdminEndpoint, Model.ServerAdminEndpoint>();

            this.CreateMap<ServerAdminEndpointType, Model.ServerAdminEndpointType>();

            // PrivateAddresses is not filled from V1 data and keeps the model's default.
            this.CreateMap<SlaveConfiguration, Model.SlaveConfiguration>()
                .ForMember(dest => dest.PrivateAddresses, opt => opt.Ignore());

            this.CreateMap<Serialization.MasterGusParameters.V1.Maintenance, Model.Maintenance>();

            // WeeklySchedule is mapped by matching member names, like Maintenance above.
            this.CreateMap<Serialization.MasterGusParameters.V1.WeeklySchedule, Model.WeeklySchedule>();
        }
    }
}
