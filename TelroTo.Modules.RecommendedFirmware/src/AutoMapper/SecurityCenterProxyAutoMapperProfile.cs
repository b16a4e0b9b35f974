/*
 * Registers the AutoMapper conversions between the security center proxy models and this module's
 * business models, in both directions. The constructor first declares null-tolerant Version and
 * string conversions. It then adds the proxy-to-business maps and the smaller business-to-proxy
 * set. Unit and video unit proxies are flattened into ModelFirmware, and the video variant builds
 * on the plain unit map.
 */
using System.Linq.Expressions;
using AutoMapper;
using TelroTo.Common;
using TelroTo.Modules.RecommendedFirmware.Business.Models;
using Unit = TelroTo.Modules.Core.Proxies.SecurityCenterProxy.Models.Unit;
using VideoUnit = TelroTo.Modules.Core.Proxies.SecurityCenterProxy.Models.VideoUnit;

namespace TelroTo.Modules.RecommendedFirmware.AutoMapper
{
    public class SecurityCenterProxyAutoMapperProfile : Profile
    {
        public SecurityCenterProxyAutoMapperProfile()
        {
            // A null Version becomes a null string instead of throwing; otherwise ToString gives
            // text such as "1.2.3".
            CreateMap<System.Version, string>().ConstructUsing(version => version == null ? null : version.ToString());
            // Parsing never throws: "1.2.3" becomes Version 1.2.3, while null, empty or text such
            // as "abc" becomes null.
            CreateMap<string, System.Version>().ConstructUsing((s, context) => System.Version.TryParse(s, out var version) ? version : null);
            MapProxyToBusiness();
            MapBusinessToProxy();
        }

        private void MapProxyToBusiness()
        {
            CreateMap<TelroTo.Modules.Core.Proxies.SecurityCenterProxy.Models.RecommendedFirmwareReport, Business.Models.RecommendedFirmwareReport>();

            CreateMap<Core.Proxies.SecurityCenterProxy.Models.RecommendedFirmware, Business.Models.RecommendedFirmware>();

            CreateMap<Core.Proxies.SecurityCenterProxy.Models.RecommendedPlatform, Business.Models.RecommendedPlatform>();
            
            CreateMap<Core.Proxies.SecurityCenterProxy.Models.RecFirmwareStatus, RecFirmwareStatus>();

            CreateMap<Core.Proxies.SecurityCenterProxy.Models.ModelFirmware, Business.Models.ModelFirmware>();
            
            // The two enums share names, not values, so the type is carried over by its name.
            CreateMap<Core.Proxies.SecurityCenterProxy.Models.EntityType, EntityType>().ConvertUsing((src, dest) => System.Enum.TryParse(src.ToString(), out EntityType type) ? type : EntityType.None);

            // Only the renamed member is configured here; AutoMapper fills the remaining
            // ModelFirmware members by its same-name convention.
            CreateMap<Unit, ModelFirmware>()
                .ForMember(dst => dst.ModelName, opt => opt.MapFrom(src => src.Model));

            CreateMap<Unit, ModelPlatform>()
                .ForMember(dst => dst.ModelName, opt => opt.MapFrom(src => src.Model));

            // Driver fields come from the nested Config. When Config is null they stay null
            // instead of throwing, and IncludeBase keeps the Unit rule that fills ModelName from
            // Model.
            CreateMap<VideoUnit, ModelFirmware>()
                .ForMember(dst => dst.DriverName, opt => opt.MapFrom((src, _) => src.Config?.DriverName))
                .ForMember(dst => dst.DriverGuid, opt => opt.MapFrom((src, _) => src.Config?.DriverGuid))
                .ForMember(dst => dst.HostedDriverGuid, opt => opt.MapFrom((src, _) => src.Config?.HostedDriverGuid))
                .IncludeBase<Unit, ModelFirmware>();
        }

        /// <summary>
        /// Mirrors the first four proxy-to-business maps so report data can be turned back into
        /// proxy form; the unit maps have no reverse.
        /// </summary>
        private void MapBusinessToProxy()
        {
            CreateMap<Business.Models.RecommendedFirmwareReport, TelroTo.Modules.Core.Proxies.SecurityCenterProxy.Models.RecommendedFirmwareReport>();

            CreateMap<Business.Models.RecommendedFirmware, Core.Proxies.SecurityCenterProxy.Models.RecommendedFirmware>();

            CreateMap<Business.Models.RecommendedPlatform, Core.Proxies.SecurityCenterProxy.Models.RecommendedPlatform>();
            
            CreateMap<Business.Models.RecFirmwareStatus, Core.Proxies.SecurityCenterProxy.Models.RecFirmwareStatus>();
        }
    }
}
