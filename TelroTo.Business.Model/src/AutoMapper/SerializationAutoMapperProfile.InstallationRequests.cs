/*
 * Registers AutoMapper maps that convert installation requests between the in-memory Items model
 * and the V1 serialized form, in both directions. Most pairs map by matching member names, while
 * the reading direction ignores model members that the V1 form does not fill. Product items form a
 * hierarchy: Include on the two base maps and IncludeBase on each derived pair make a base-typed
 * item map to its matching derived type in the other model. On the way out, versions become
 * strings. On the way back, the strings are parsed into Version objects, an empty product id is
 * resolved from the item type, and result details and steps are added through the item's own
 * methods.
 */
using AutoMapper;

using TelroTo.Business.Model.Items;
using TelroTo.Business.Model.Serialization;
using InstallationRequests = TelroTo.Business.Model.Serialization.InstallationRequests;
using System;

namespace TelroTo.Business.Model.AutoMapper
{
    public partial class SerializationAutoMapperProfile : Profile
    {
        /// <summary>
        /// Every pair is registered once per direction, so a member added to either model needs a
        /// rule, or a matching name, in both maps.
        /// </summary>
        private void ConfigureInstallationRequestV1()
        {
            // The collection wrappers need no custom rules, and their element maps are registered
            // below.
            this.CreateMap<InstallationRequests.V1.InstallationRequests, Items.InstallationRequests>();
            this.CreateMap<Items.InstallationRequests, InstallationRequests.V1.InstallationRequests>();

            // InstallationLogs is ignored so that reading a V1 request leaves the target's logs as
            // constructed rather than mapping them from the serialized form.
            this.CreateMap<InstallationRequests.V1.InstallationRequest, Items.InstallationRequest>().ForMember(dest => dest.InstallationLogs, opt => opt.Ignore());
            this.CreateMap<Items.InstallationRequest, InstallationRequests.V1.InstallationRequest>();

            // Reading V1 leaves these five members untouched, so they keep whatever values the
            // target object already holds.
            this.CreateMap<InstallationRequests.V1.GpackItems, Items.GpackItems>()
                .ForMember(dest => dest.GpackId, opt => opt.Ignore())
                .ForMember(dest => dest.GpackLocation, opt => opt.Ignore())
                .ForMember(dest => dest.IsContentDownloaded, opt => opt.Ignore())
                .ForMember(dest => dest.IsUpdateToolContentDownloaded, opt => opt.Ignore())
                .ForMember(dest => dest.Name, opt => opt.Ignore());
            this.CreateMap<Items.GpackItems, InstallationRequests.V1.GpackItems>();

            // Writing to V1 stores each version as text through Version.ToString, so a version of
            // 5.10.2 is written as "5.10.2".
            this.CreateMap<GpackItem, InstallationRequests.V1.GpackItem>()
                .ForMember(dest => dest.InstalledVersionString, opt => opt.MapFrom(src => src.InstalledVersion.ToString()))
                .ForMember(dest => dest.VersionString, opt => opt.MapFrom(src => src.Version.ToString()))
                .Include<ApplicationProductItem, InstallationRequests.V1.ApplicationProductItem>()
                .Include<SecurityCenterSrItem, InstallationRequests.V1.SecurityCenterSrItem>()
                .Include<SecurityCenterCuItem, InstallationRequests.V1.SecurityCenterCuItem>()
                .Include<PatrollerItem, InstallationRequests.V1.PatrollerItem>()
                .Include<SystemAvailabilityMonitorAgentItem, InstallationRequests.V1.SystemAvailabilityMonitorAgentItem>()
                .Include<SecurityCenterSdkItem, InstallationRequests.V1.SecurityCenterSdkItem>()
                .Include<MobileItem, InstallationRequests.V1.MobileItem>()
                .Include<StreamvaultItem, InstallationRequests.V1.StreamvaultItem>()
                .Include<GenericItem, InstallationRequests.V1.GenericItem>();
            // When the serialized ProductId is Guid.Empty, the id is taken from GetProductId for
            // the item's Type; any other id is kept as read.
            this.CreateMap<InstallationRequests.V1.GpackItem, GpackItem>()
                .ForMember(dest => dest.ProductId, opt => opt.MapFrom((item, _) => item.ProductId != Guid.Empty ? item.ProductId : GetProductId(item.Type)))
                .ForMember(dest => dest.Description, opt => opt.Ignore())
                .ForMember(dest => dest.InstallationNeedsReboot, opt => opt.Ignore())
                .ForMember(dest => dest.InstalledVersion, opt => opt.MapFrom((src, _) =>
                    
                    {
                        // A null or empty string leaves the installed version null instead of
                        // failing to parse.
                        Version installedVersion = null;
                        if (!string.IsNullOrEmpty(src.InstalledVersionString))
                        {
                            // Version parsing needs two to four dot-separated numbers: "5.10.2"
                            // gives build 2 and revision -1, while a one-part string such as "5"
                            // throws.
                            installedVersion = new Version(src.InstalledVersionString);
                        }

                        return installedVersion;
                    }))
                .ForMember(dest => dest.InstalledVersionString, opt => opt.Ignore())
                .ForMember(dest => dest.IsInstalled, opt => opt.Ignore())
                .ForMember(dest => dest.IsPrerequisite, opt => opt.Ignore())
                .ForMember(dest => dest.PrerequisiteName, opt => opt.Ignore())
                .ForMember(dest => dest.Validations, opt => opt.Ignore())
                .ForMember(dest => dest.Version, opt => opt.MapFrom((src, _) =>
                    
                    { 
                        // The same rule applies as for the installed version. "5.10" parses to
                        // Major 5 and Minor 10, and ToString gives "5.10" back, so the text
                        // survives a round trip.
                        Version version = null;
                        if (!string.IsNullOrEmpty(src.VersionString))
                        {
                            version = new Version(src.VersionString);
                        }

                        return version;
                    }))
                .ForMember(dest => dest.VersionString, opt => opt.Ignore())
                .ForMember(dest => dest.Warnings, opt => opt.Ignore())
                .ForMember(dest => dest.FileSize, opt => opt.Ignore())
                .AfterMap((src, dest) =>
                {
                    // AfterMap runs after every member rule, so the details and steps are passed
                    // to the item's add methods rather than assigned directly. Both collections
                    // come from the source as read.
                    dest.AddInstallationResultDetail(src.InstallationResultDetail, false);
                    dest.AddInstallationStep(src.InstallationSteps, false);
                })
                .Include<InstallationRequests.V1.ApplicationProductItem, ApplicationProductItem>()
                .Include<InstallationRequests.V1.SecurityCenterSrItem, SecurityCenterSrItem>()
                .Include<InstallationRequests.V1.SecurityCenterCuItem, SecurityCenterCuItem>()
                .Include<InstallationRequests.V1.PatrollerItem, PatrollerItem>()
                .Include<InstallationRequests.V1.SystemAvailabilityMonitorAgentItem, SystemAvailabilityMonitorAgentItem>()
                .Include<InstallationRequests.V1.SecurityCenterSdkItem, SecurityCenterSdkItem>()
                .Include<InstallationRequests.V1.MobileItem, MobileItem>()
                .Include<InstallationRequests.V1.StreamvaultItem, StreamvaultItem>()
                .Include<InstallationRequests.V1.GenericItem, GenericItem>();

            // IncludeBase gives each derived pair the base rules: the version conversion, the
            // ignores, the ProductId fallback and the AfterMap. Without it, those base members
            // would map by name alone.
            this.CreateMap<ApplicationProductItem, InstallationRequests.V1.ApplicationProductItem>().IncludeBase<GpackItem, InstallationRequests.V1.GpackItem>();
            this.CreateMap<InstallationRequests.V1.ApplicationProductItem, ApplicationProductItem>().IncludeBase<InstallationRequests.V1.GpackItem, GpackItem>();

            this.CreateMap<SecurityCenterSrItem, InstallationRequests.V1.SecurityCenterSrItem>().IncludeBase<GpackItem, InstallationRequests.V1.GpackItem>();
            this.CreateMap<InstallationRequests.V1.SecurityCenterSrItem, SecurityCenterSrItem>().IncludeBase<InstallationRequests.V1.GpackItem, GpackItem>();

            this.CreateMap<SecurityCenterCuItem, InstallationRequests.V1.SecurityCenterCuItem>().IncludeBase<GpackItem, InstallationRequests.V1.GpackItem>();
            this.CreateMap<InstallationRequests.V1.SecurityCenterCuItem, SecurityCenterCuItem>().IncludeBase<InstallationRequests.V1.GpackItem, GpackItem>();

            this.CreateMap<PatrollerItem, InstallationRequests.V1.PatrollerItem>().IncludeBase<GpackItem, InstallationRequests.V1.GpackItem>();
            this.CreateMap<InstallationRequests.V1.PatrollerItem, PatrollerItem>().IncludeBase<InstallationRequests.V1.GpackItem, GpackItem>();

            this.CreateMap<SystemAvailabilityMonitorAgentItem, InstallationRequests.V1.SystemAvailabilityMonitorAgentItem>().IncludeBase<GpackItem, InstallationRequests.V1.GpackItem>();
            // The derived pairs all follow the same pattern, so a new item type needs this pair
            // plus an Include line on each base map.
            this.CreateMap<InstallationRequests.V1.SystemAvailabilityMonitorAgentItem, SystemAvailabilityMonitorAgentItem>()
                .IncludeBase<InstallationRequests.V1.GpackItem, GpackItem>();

            this.CreateMap<SecurityCenterSdkItem, InstallationRequests.V1.SecurityCenterSdkItem>().IncludeBase<GpackItem, InstallationRequests.V1.GpackItem>();
            this.CreateMap<InstallationRequests.V1.SecurityCenterSdkItem, SecurityCenterSdkItem>().IncludeBase<InstallationRequests.V1.GpackItem, GpackItem>();

            this.CreateMap<MobileItem, InstallationRequests.V1.MobileItem>().IncludeBase<GpackItem, InstallationRequests.V1.GpackItem>();
            this.CreateMap<InstallationRequests.V1.MobileItem, MobileItem>().IncludeBase<InstallationRequests.V1.GpackItem, GpackItem>();

            this.CreateMap<StreamvaultItem, InstallationRequests.V1.StreamvaultItem>().IncludeBase<GpackItem, InstallationRequests.V1.GpackItem>();
            this.CreateMap<InstallationRequests.V1.StreamvaultItem, StreamvaultItem>().IncludeBase<InstallationRequests.V1.GpackItem, GpackItem>();

            this.CreateMap<GenericItem, InstallationRequests.V1.GenericItem>().IncludeBase<GpackItem, InstallationRequests.V1.GpackItem>();
            this.CreateMap<InstallationRequests.V1.GenericItem, GenericItem>().IncludeBase<InstallationRequests.V1.GpackItem, GpackItem>();

            // The error code maps by convention in both directions, so its members must keep
            // matching names in the model and the V1 form.
            this.CreateMap<Model.GusErrorCode, Serialization.InstallationRequests.V1.GusErrorCode>();
            this.CreateMap<Serialization.InstallationRequests.V1.GusErrorCode, Model.GusErrorCode>();
        }
    }
}
