/*
 * Registers AutoMapper maps between versioned serialization types and the in-memory model for
 * master/slave parameters, internet-checker settings, pinned certificates, installation
 * information, local machine information, slave backups and service information. Each private
 * Configure method adds maps for one stored format, in most cases as a pair so that data read from
 * storage can be written back. Where the two shapes differ, members are ignored and then filled by
 * a constructor, a value converter or an AfterMap hook. Derived types use IncludeBase so the
 * member rules of their base map also apply to them. Service information is mapped only from the
 * model to the serialized form.
 */
using AutoMapper;
using TelroTo.Business.Model.Installation;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using TelroTo.Business.Model.Information;
using TelroTo.Business.Model.Serialization.InstallationInformation.V1;
using TelroTo.Business.Model.Serialization.LocalMachineInformation.V1;
using TelroTo.Business.Model.Serialization.MasterGusParameters.V2;
using TelroTo.Business.Model.Serialization.PinnedCertificate.V1;
using TelroTo.Business.Model.Serialization.ServiceInformation.V1;

namespace TelroTo.Business.Model.AutoMapper
{
    public partial class SerializationAutoMapperProfile : Profile
    {
        #region Master/Slave

        /// <summary>
        /// Both directions for the V2 master parameters, plus the nested endpoint, slave and
        /// address types they contain.
        /// </summary>
        private void ConfigureMasterGusParametersV2()
        {
            // The model is built through its constructor with a null argument rather than by
            // AutoMapper's default construction. Maintenance is therefore left as that constructor
            // sets it, and ServerAdminWebToken stays unset after a read.
            CreateMap<Serialization.MasterGusParameters.V2.MasterGusParameters, Model.MasterGusParameters>()
                .ConstructUsing(x => new Model.MasterGusParameters(null))
                .ForMember(dst => dst.Maintenance, opt => opt.Ignore()) // m_maintenance is initialized in constructor.
                .ForMember(dst => dst.ServerAdminWebToken, opt => opt.Ignore()) // WebToken is not contained in the serialized parameters

            ;

            // Servers, Workstations and UnreachableWorkstations are always written as empty
            // sequences, whatever the model holds. A model mapped out and back through this pair
            // therefore comes back without those slave lists.
            CreateMap<Model.MasterGusParameters, Serialization.MasterGusParameters.V2.MasterGusParameters>()
                .ForMember(x => x.Servers, opt => opt.MapFrom((parameters, _) => Enumerable.Empty<Model.SlaveConfiguration>()))
                .ForMember(x => x.Workstations, opt => opt.MapFrom((parameters, _) => Enumerable.Empty<Model.SlaveConfiguration>()))
                .ForMember(x => x.UnreachableWorkstations, opt => opt.MapFrom((parameters, _) => Enumerable.Empty<Model.SlaveConfiguration>()))
                .ForMember(x => x.SerializerVersion, opt => opt.Ignore())
                .AfterMap((src, dest) =>
                {
                    // Always latest version
                    dest.SerializerVersion = 2;
                })
            ;

            // These endpoint and enum pairs let the nested ServerAdminEndpoint members of the
            // parameters convert in both directions.
            CreateMap<Serialization.MasterGusParameters.V2.ServerAdminEndpoint, Model.ServerAdminEndpoint>();
            CreateMap<Model.ServerAdminEndpoint, Serialization.MasterGusParameters.V2.ServerAdminEndpoint>();
            CreateMap<Serialization.MasterGusParameters.V2.ServerAdminEndpointType, Model.ServerAdminEndpointType>();
            CreateMap<Model.ServerAdminEndpointType, Serialization.MasterGusParameters.V2.ServerAdminEndpointType>();

            // PrivateAddresses is not filled from storage when reading a slave, so it keeps the
            // value the model type gives it on construction.
            CreateMap<Serialization.MasterGusParameters.V2.SlaveConfiguration, Model.SlaveConfiguration>()
                .ForMember(dest => dest.PrivateAddresses, opt => opt.Ignore()) // Not supported.
            ;
            CreateMap<Model.SlaveConfiguration, Serialization.MasterGusParameters.V2.SlaveConfiguration>();
            // The address and address-type pairs let the address members of each slave convert in
            // both directions.
            CreateMap<Serialization.MasterGusParameters.V2.ServerAddress, Model.ServerAddress>();
            CreateMap<Model.ServerAddress, Serialization.MasterGusParameters.V2.ServerAddress>();
            CreateMap<Serialization.MasterGusParameters.V2.ServerAddressTypes, Model.ServerAddressTypes>();
            CreateMap<Model.ServerAddressTypes, Serialization.MasterGusParameters.V2.ServerAddressTypes>();
        }

		#endregion
		#region Security

		private void ConfigureInternetCheckerSettingV1()
        {
            // InternetDisabled is not read from the stored setting, so it keeps whatever the
            // in-memory type sets for it.
            // The file keeps the timeout in milliseconds.
            CreateMap<Serialization.InternetCheckerSetting.V1.InternetCheckerSetting, Model.InternetCheckerSetting>()
                .ConstructUsing(x => new Model.InternetCheckerSetting(null))
                .ForMember(dst => dst.InternetDisabled, opt => opt.Ignore()) // InternetDisabled is dynamically initialized.
                .ForMember(dst => dst.Timeout, opt => opt.MapFrom(src => TimeSpan.FromMilliseconds(src.Timeout)))
            ;

            // Writing casts TotalMilliseconds to int, dropping any fraction: 1.7 ms is stored as
            // 1. Durations past int.MaxValue milliseconds, about 24.8 days, do not fit in the
            // stored field.
            CreateMap<Model.InternetCheckerSetting, Serialization.InternetCheckerSetting.V1.InternetCheckerSetting>()
                .ForMember(dst => dst.Timeout, opt => opt.MapFrom(src => (int)src.Timeout.TotalMilliseconds));
        }

        /// <summary>
        /// Maps the base pinned certificate both ways, then client and server variants that reuse
        /// the base rules through IncludeBase.
        /// </summary>
        private void ConfigurePinnedCertificateV1()
        {
            // Certificate is not set by this map when reading, so after a read it is empty until
            // other code assigns it.
            CreateMap<Serialization.PinnedCertificate.V1.PinnedCertificate, Model.PinnedCertificate>()
                .ForMember(dst => dst.Certificate, opt => opt.Ignore()) // Must be casted for the right type.
            ;
            CreateMap<Model.PinnedCertificate, Serialization.PinnedCertificate.V1.PinnedCertificate>();

            // IncludeBase carries the base map's Certificate ignore over, so client certificates
            // read from storage also come back without Certificate.
            CreateMap<Serialization.PinnedCertificate.V1.ClientPinnedCertificate, Model.ClientPinnedCertificate>()
                .IncludeBase<Serialization.PinnedCertificate.V1.PinnedCertificate, Model.PinnedCertificate>()
            ;
            CreateMap<Model.ClientPinnedCertificate, Serialization.PinnedCertificate.V1.ClientPinnedCertificate>()
                .IncludeBase<Model.PinnedCertificate, Serialization.PinnedCertificate.V1.PinnedCertificate>()
            ;

            // The server variant follows the same base rules as the client one, including the
            // ignored Certificate on read.
            CreateMap<Serialization.PinnedCertificate.V1.ServerPinnedCertificate, Model.ServerPinnedCertificate>()
                .IncludeBase<Serialization.PinnedCertificate.V1.PinnedCertificate, Model.PinnedCertificate>()
            ;
            CreateMap<Model.ServerPinnedCertificate, Serialization.PinnedCertificate.V1.ServerPinnedCertificate>()
                .IncludeBase<Model.PinnedCertificate, Serialization.PinnedCertificate.V1.PinnedCertificate>()
            ;
        }

		#endregion
		#region Installation

		/// <summary>
		/// A base installation-information pair plus one pair per product variant; each variant
		/// includes the base map so shared members follow the same rules.
		/// </summary>
		private void ConfigureInstallationInformationV1()
        {
            CreateMap<Serialization.InstallationInformation.V1.InstallationInformation, Installation.InstallationInformation>();
            CreateMap<Installation.InstallationInformation, Serialization.InstallationInformation.V1.InstallationInformation>();

            CreateMap<Serialization.InstallationInformation.V1.SecurityCenterInstallationInformation, Installation.SecurityCenterInstallationInformation>()
                .IncludeBase<Serialization.InstallationInformation.V1.InstallationInformation, Installation.InstallationInformation>();
            CreateMap<Installation.SecurityCenterInstallationInformation, Serialization.InstallationInformation.V1.SecurityCenterInstallationInformation>()
                .IncludeBase<Installation.InstallationInformation, Serialization.InstallationInformation.V1.InstallationInformation>();
            
            CreateMap<Serialization.InstallationInformation.V1.SecurityCenterSrInstallationInformation, Installation.SecurityCenterSrInstallationInformation>()
                .IncludeBase<Serialization.InstallationInformation.V1.InstallationInformation, Installation.InstallationInformation>();
            CreateMap<Installation.SecurityCenterSrInstallationInformation, Serialization.InstallationInformation.V1.SecurityCenterSrInstallationInformation>()
                .IncludeBase<Installation.InstallationInformation, Serialization.InstallationInformation.V1.InstallationInformation>();

            // CompPackBeforeInstallVersions is a list of strings in storage and of Version objects
            // in the model, so name matching is switched off on both sides. DoNotValidate keeps
            // configuration validation from flagging the unused source member, and AfterMap
            // rebuilds the list.
            CreateMap<Serialization.InstallationInformation.V1.SecurityCenterSuiteInstallationInformation, Installation.SecurityCenterSuiteInstallationInformation>()
                .ForMember(x => x.CompPackBeforeInstallVersions, opt => opt.Ignore())
                .ForSourceMember(x => x.CompPackBeforeInstallVersions, opt => opt.DoNotValidate())
                .AfterMap((src, dest) =>
                {
                    // A fresh list replaces whatever the destination held, so entries are never
                    // appended to an earlier list.
                    dest.CompPackBeforeInstallVersions = new List<Version>();

                    foreach (var stringVersion in src.CompPackBeforeInstallVersions)
                    {
                        Version version;
                        // Strings that do not parse are dropped without an error: "5.8.1" becomes
                        // Version 5.8.1, while "abc" or a null entry is skipped. The model list
                        // can therefore be shorter than the stored one.
                        if (Version.TryParse(stringVersion, out version))
                        {
                            dest.CompPackBeforeInstallVersions.Add(version);
                        }
                    }
                })
                .IncludeBase<Serialization.InstallationInformation.V1.InstallationInformation, Installation.InstallationInformation>();
            CreateMap<Installation.SecurityCenterSuiteInstallationInformation, Serialization.InstallationInformation.V1.SecurityCenterSuiteInstallationInformation>()
                .ForMember(x => x.CompPackBeforeInstallVersions, opt => opt.Ignore())
                .ForSourceMember(x => x.CompPackBeforeInstallVersions, opt => opt.DoNotValidate())
                .AfterMap((src, dest) =>
                {
                    // A fresh list of strings replaces whatever the destination held before the
                    // versions are copied in.
                    dest.CompPackBeforeInstallVersions = new List<string>();

                    foreach (var version in src.CompPackBeforeInstallVersions)
                    {
                        // Null versions are skipped. Version.ToString writes only the parts that
                        // were set, so Version(5, 8) is stored as "5.8". A stored "5.08" read in
                        // and written back becomes "5.8".
                        if (version != null)
                        {
                            dest.CompPackBeforeInstallVersions.Add(version.ToString());
                        }
                    }
                })
                .IncludeBase<Installation.InstallationInformation, Serialization.InstallationInformation.V1.InstallationInformation>();

            // The remaining suite variants need no extra rules beyond the members inherited from
            // the base map.
            CreateMap<Serialization.InstallationInformation.V1.SecurityCenterFiveSixSuiteInstallationInformation, Installation.SecurityCenterFiveSixSuiteInstallationInformation>()
                .IncludeBase<Serialization.InstallationInformation.V1.InstallationInformation, Installation.InstallationInformation>();
            CreateMap<Installation.SecurityCenterFiveSixSuiteInstallationInformation, Serialization.InstallationInformation.V1.SecurityCenterFiveSixSuiteInstallationInformation>()
                .IncludeBase<Installation.InstallationInformation, Serialization.InstallationInformation.V1.InstallationInformation>();

            CreateMap<Serialization.InstallationInformation.V1.SecurityCenterFiveEightSuiteInstallationInformation, Installation.SecurityCenterFiveEightSuiteInstallationInformation>()
                .IncludeBase<Serialization.InstallationInformation.V1.InstallationInformation, Installation.InstallationInformation>();
            CreateMap<Installation.SecurityCenterFiveEightSuiteInstallationInformation, Serialization.InstallationInformation.V1.SecurityCenterFiveEightSuiteInstallationInformation>()
                .IncludeBase<Installation.InstallationInformation, Serialization.InstallationInformation.V1.InstallationInformation>();

            CreateMap<Serialization.InstallationInformation.V1.SecurityCenterFiveTenSuiteInstallationInformation, Installation.SecurityCenterFiveTenSuiteInstallationInformation>()
                .IncludeBase<Serialization.InstallationInformation.V1.InstallationInformation, Installation.InstallationInformation>();
            CreateMap<Installation.SecurityCenterFiveTenSuiteInstallationInformation, Serialization.InstallationInformation.V1.SecurityCenterFiveTenSuiteInstallationInformation>()
                .IncludeBase<Installation.InstallationInformation, Serialization.InstallationInformation.V1.InstallationInformation>();
        }

		#endregion
		#region Local Machine

		/// <summary>
		/// Same-named members are matched in both directions with no custom rules.
		/// </summary>
		private void ConfigureLocalMachineInformationV1()
        {
            CreateMap<Serialization.LocalMachineInformation.V1.LocalMachineInformation, Business.Model.Installation.LocalMachineInformation>();
            CreateMap<Business.Model.Installation.LocalMachineInformation, Serialization.LocalMachineInformation.V1.LocalMachineInformation>();
        }

		#endregion
		#region Backups

		/// <summary>
		/// Maps for single backups and for the list that holds them.
		/// </summary>
		private void ConfigureSlaveBackupListV1()
        {
            CreateMap<Serialization.SlaveBackupList.V1.SlaveBackup, Business.Model.SlaveBackup>();
            CreateMap<Business.Model.SlaveBackup, Serialization.SlaveBackupList.V1.SlaveBackup>();

            // The list pair relies on the SlaveBackup pair above to convert its elements.
            CreateMap<Serialization.SlaveBackupList.V1.SlaveBackupList, Business.Model.SlaveBackupList>();
            CreateMap<Business.Model.SlaveBackupList, Serialization.SlaveBackupList.V1.SlaveBackupList>();
        }

		#endregion
		#region Information

		/// <summary>
		/// Only the model-to-serialization direction is defined here, so there is no map for
		/// reading service information back into the model.
		/// </summary>
		private void ConfigureServiceInformationV1()
        {
            CreateMap<Information.ServiceInformation, Serialization.ServiceInformation.V1.ServiceInformation>()
                .ForMember(x => x.Certificate, opt => opt.MapFrom((src, _) => src?.Certificate?.RawData))
                .ForMember(x => x.Endpoint, opt => opt.MapFrom((src, _) => src.Endpoint?.ToString()))
            ;
        }

		#endregion
	}
}
