/*
 * Converts models returned by the security-center proxy into the reporting module's business
 * models, as an AutoMapper profile. The constructor registers the Version/string conversions first
 * and then the proxy-to-business maps. Most entity maps copy members by matching names. The hash
 * members (IdHash, UnitHash, RoleIdHash, ServerIdHash) are excluded, so the mapping leaves them at
 * their default values. Role type is worked out in two steps: the numeric RoleTypeId is looked up
 * in RoleTypeIds.RoleTypeByRoleId, and the proxy enum value found there is then translated by
 * RoleTypeConverter. Archiver reuses the Role rules through IncludeBase.
 */
#region Using directives
using System;
using TelroTo.Modules.Core.Proxies.SecurityCenterProxy.Models;
using Newtonsoft.Json;
using AutoMapper;
using DiskGroup = TelroTo.Modules.Core.Proxies.SecurityCenterProxy.Models.DiskGroup;
#endregion Using directives

namespace TelroTo.Modules.SystemReporting.AutoMapper
{
    public class SecurityCenterProxyAutoMapperProfile : Profile
    {
        public SecurityCenterProxyAutoMapperProfile()
        {
            CreateMap<Version, String>().ConstructUsing(version => version == null ? null : version.ToString());
            // Parsing never throws: "5.9.2" gives Version 5.9.2, while "abc" or null fails
            // TryParse and yields a null Version.
            CreateMap<String, Version>().ConstructUsing((s, context) => Version.TryParse(s, out Version v) ? v : null);

            MapProxyToBusiness();
        }

        /// <summary>
        /// Translates the proxy RoleType enum into the business RoleType member of the same name,
        /// one case per value.
        /// </summary>
        private class RoleTypeConverter : ITypeConverter<RoleType, Business.Models.RoleType>
        {
            /// <summary>
            /// The destination argument is ignored; the result depends only on source.
            /// </summary>
            public Business.Models.RoleType Convert(RoleType source, Business.Models.RoleType destination, ResolutionContext context)
            {
                switch (source)
                {
                    case RoleType.AccessManager:
                        return Business.Models.RoleType.AccessManager;
                    case RoleType.SharingManager:
                        return Business.Models.RoleType.SharingManager;
                    case RoleType.ActiveDirectory:
                        return Business.Models.RoleType.ActiveDirectory;
                    case RoleType.DirectoryFailover:
                        return Business.Models.RoleType.DirectoryFailover;
                    case RoleType.Adfs:
                        return Business.Models.RoleType.Adfs;
                    case RoleType.Federation:
                        return Business.Models.RoleType.Federation;
                    case RoleType.HealthMonitoring:
                        return Business.Models.RoleType.HealthMonitoring;
                    case RoleType.IntrusionDetection:
                        return Business.Models.RoleType.IntrusionDetection;
                    case RoleType.LicensePlateManager:
                        return Business.Models.RoleType.LicensePlateManager;
                    case RoleType.Omnicast:
                        return Business.Models.RoleType.Omnicast;
                    case RoleType.Plugin:
                        return Business.Models.RoleType.Plugin;
                    case RoleType.PointOfSale:
                        return Business.Models.RoleType.PointOfSale;
                    case RoleType.TaskAutomation:
                        return Business.Models.RoleType.TaskAutomation;
                    case RoleType.WebSdk:
                        return Business.Models.RoleType.WebSdk;
                    case RoleType.ZoneManagement:
                        return Business.Models.RoleType.ZoneManagement;
                    case RoleType.Archiver:
                        return Business.Models.RoleType.Archiver;
                    case RoleType.AuxiliaryArchiver:
                        return Business.Models.RoleType.AuxiliaryArchiver;
                    case RoleType.StreamManagement:
                        return Business.Models.RoleType.StreamManagement;
                    case RoleType.MediaGateway:
                        return Business.Models.RoleType.MediaGateway;
                    case RoleType.PrivacyProtector:
                        return Business.Models.RoleType.PrivacyProtector;
                    case RoleType.MapManagerRole:
                        return Business.Models.RoleType.MapManagerRole;
                    case RoleType.WebApplication:
                        return Business.Models.RoleType.WebApplication;
                    case RoleType.BwcManager:
                        return Business.Models.RoleType.BwcManager;
                    case RoleType.UnitAssistantRole:
                        return Business.Models.RoleType.UnitAssistantRole;
                    case RoleType.ReverseTunnelServer:
                        return Business.Models.RoleType.ReverseTunnelServer;
                    case RoleType.ReverseTunnelClientRole:
                        return Business.Models.RoleType.ReverseTunnelClientRole;
                    case RoleType.RestRole:
                        return Business.Models.RoleType.RestRole;
                    case RoleType.MobileRole:
                        return Business.Models.RoleType.MobileRole;
                    // Any proxy value not listed above, including values added to the proxy enum
                    // later, maps to None rather than throwing.
                    default:
                        return Business.Models.RoleType.None;
                }
            }
        }

        /// <summary>
        /// Each map below is a convention-based map unless a member rule is given.
        /// </summary>
        private void MapProxyToBusiness()
        {
            // IdHash has no counterpart in the source, so it is excluded explicitly; this also
            // keeps it out of AutoMapper's unmapped-member check.
            CreateMap<AccessControlUnit, TelroTo.Modules.SystemReporting.Business.Models.AccessControlUnit>()
                .ForMember(dst => dst.IdHash, opt => opt.Ignore());
            CreateMap<LPRUnit, TelroTo.Modules.SystemReporting.Business.Models.LPRUnit>()
                .ForMember(dst => dst.IdHash, opt => opt.Ignore());
            CreateMap<VideoUnit, TelroTo.Modules.SystemReporting.Business.Models.VideoUnit>()
                .ForMember(dst => dst.IdHash, opt => opt.Ignore());
            CreateMap<SpecificConfig, TelroTo.Modules.SystemReporting.Business.Models.SpecificConfig>();
            CreateMap<Patroller, Business.Models.PatrollerUnit>()
                .ForMember(dst => dst.IdHash, opt => opt.Ignore());
            CreateMap<InterfaceModule, TelroTo.Modules.SystemReporting.Business.Models.InterfaceModule>()
                .ForMember(dst => dst.IdHash, opt => opt.Ignore());
            // Camera excludes UnitHash as well as IdHash.
            CreateMap<Camera, TelroTo.Modules.SystemReporting.Business.Models.Camera>()
                .ForMember(dst => dst.IdHash, opt => opt.Ignore())
                .ForMember(dst => dst.UnitHash, opt => opt.Ignore());

            // ExtraInfo is flattened to a JSON string with Json.NET. A null ExtraInfo serializes
            // to the text "null", not to a null string.
            CreateMap<DirectoryDatabaseStatus, Business.Models.DatabaseDetails>()
                .ForMember(dst => dst.ExtraInfo, opt => opt.MapFrom((src, _) => JsonConvert.SerializeObject(src.ExtraInfo)));

            // Checks with ContainsKey before indexing, so an unknown RoleTypeId gives None instead
            // of a KeyNotFoundException. A known id yields a proxy RoleType, which Mapper.Map
            // converts through the RoleType map registered at the end of this method.
            CreateMap<Role, Business.Models.Role>()
                .ForMember(x => x.Type, opt => opt.MapFrom((src, dest) => RoleTypeIds.RoleTypeByRoleId.ContainsKey(src.RoleTypeId) ? Mapper.Map<Business.Models.RoleType>(RoleTypeIds.RoleTypeByRoleId[src.RoleTypeId]) : Business.Models.RoleType.None));

            // Agent excludes three hash members: its own IdHash and the hashes of the role and
            // server it refers to.
            CreateMap<Agent, TelroTo.Modules.SystemReporting.Business.Models.Agent>()
                .ForMember(dst => dst.IdHash, opt => opt.Ignore())
                .ForMember(dst => dst.RoleIdHash, opt => opt.Ignore())
                .ForMember(dst => dst.ServerIdHash, opt => opt.Ignore());

            // IncludeBase makes Archiver inherit the Role member rules, including the Type lookup,
            // and then map its own extra members by convention.
            CreateMap<Archiver, TelroTo.Modules.SystemReporting.Business.Models.Archiver>()
                .IncludeBase<Role, TelroTo.Modules.SystemReporting.Business.Models.Role>();

            CreateMap<ArchiverStat, TelroTo.Modules.SystemReporting.Business.Models.ArchiverStat>();

            CreateMap<DiskGroup, TelroTo.Modules.SystemReporting.Business.Models.DiskGroup>();
            CreateMap<EncoderStats, TelroTo.Modules.SystemReporting.Business.Models.EncoderStats>();
            CreateMap<ArchiverDiskStats, TelroTo.Modules.SystemReporting.Business.Models.ArchiverDiskStats>();

            // Routes every proxy-to-business RoleType conversion through RoleTypeConverter, so
            // unmatched values become None instead of being matched by name or value.
            CreateMap<Core.Proxies.SecurityCenterProxy.Models.RoleType, Business.Models.RoleType>().ConvertUsing(new RoleTypeConverter());
        }
    }
}
