/*
 * Converts system report data between proxy models and business models using AutoMapper. Inbound,
 * the proxy report's separate per-category lists of recommended firmwares and platforms are merged
 * into single business lists, and each item is tagged with an EntityType naming its category.
 * Outbound, the business firmware report's single lists of model firmwares and platforms are split
 * back into per-category proxy lists by filtering on EntityType. The constructor registers the
 * Version and string conversions first and then builds both mapping directions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AutoMapper;
using TelroTo.Common;
using TelroTo.Modules.Core.Proxies.SystemReportProxy.Models;

namespace TelroTo.Modules.RecommendedFirmware.AutoMapper
{
    public class SystemReportProxyAutoMapperProfile : Profile
    {
        public SystemReportProxyAutoMapperProfile()
        {
            // A null Version maps to a null string rather than calling ToString on null.
            CreateMap<Version, string>().ConstructUsing(version => version == null ? null : version.ToString());
            // Text that Version.TryParse rejects, such as "1.2.x" or null, maps to null instead of
            // throwing. "1.2.3" maps to Version 1.2.3.
            CreateMap<string, Version>().ConstructUsing((s, context) =>
            {
                Version value;
                if (!Version.TryParse(s, out value))
                    return null;
                return value;
            });

            MapProxyToBusiness();
            MapBusinessToProxy();
        }

        private void MapProxyToBusiness()
        {
            // The merged list holds video items first, then access control, then LPR, then
            // interface module. Each source collection must be non-null, because Select throws on
            // a null sequence.
            CreateMap<RecommendedFirmwareReport, Business.Models.RecommendedFirmwareReport>()
                .ForMember(dst => dst.RecommendedFirmwares, opt => opt.MapFrom((src, _) =>
                {
                    var recommendedFirmwares = new List<Business.Models.RecommendedFirmware>();
                    recommendedFirmwares.AddRange(src.VideoRecommendedFirmwares.Select(x =>
                    {
                        var recommendedFirmware = Mapper.Map<Business.Models.RecommendedFirmware>(x);
                        // The element map ignores EntityType, so the category is set here after
                        // mapping. Without this step every item keeps the default value.
                        recommendedFirmware.EntityType = EntityType.Platform_Camera;
                        return recommendedFirmware;
                    }));
                    recommendedFirmwares.AddRange(src.AccessControlRecommendedFirmwares.Select(x =>
                    {
                        var recommendedFirmware = Mapper.Map<Business.Models.RecommendedFirmware>(x);
                        recommendedFirmware.EntityType = EntityType.Platform_AccessControlUnit;
                        return recommendedFirmware;
                    }));
                    recommendedFirmwares.AddRange(src.LPRRecommendedFirmwares.Select(x =>
                    {
                        var recommendedFirmware = Mapper.Map<Business.Models.RecommendedFirmware>(x);
                        recommendedFirmware.EntityType = EntityType.Platform_LPR;
                        return recommendedFirmware;
                    }));
                    recommendedFirmwares.AddRange(src.InterfaceModuleRecommendedFirmwares.Select(x =>
                    {
                        var recommendedFirmware = Mapper.Map<Business.Models.RecommendedFirmware>(x);
                        recommendedFirmware.EntityType = EntityType.Platform_IO;
                        return recommendedFirmware;
                    }));
                    return recommendedFirmwares;
                }))
                .ForMember(dst => dst.RecommendedPlatforms, opt => opt.MapFrom((src, _) =>
                {
                    // Only the video, access control and LPR platform lists feed this list, in
                    // that order.
                    var recommendedPlatforms = new List<Business.Models.RecommendedPlatform>();
                    recommendedPlatforms.AddRange(src.VideoRecommendedPlatforms.Select(x =>
                    {
                        var recommendedPlatfom = Mapper.Map<Business.Models.RecommendedPlatform>(x);
                        recommendedPlatfom.EntityType = EntityType.Platform_Camera;
                        return recommendedPlatfom;
                    }));
                    recommendedPlatforms.AddRange(src.AccessControlRecommendedPlatforms.Select(x =>
                    {
                        var recommendedPlatfom = Mapper.Map<Business.Models.RecommendedPlatform>(x);
                        recommendedPlatfom.EntityType = EntityType.Platform_AccessControlUnit;
                        return recommendedPlatfom;
                    }));
                    recommendedPlatforms.AddRange(src.LPRRecommendedPlatforms.Select(x =>
                    {
                        var recommendedPlatfom = Mapper.Map<Business.Models.RecommendedPlatform>(x);
                        recommendedPlatfom.EntityType = EntityType.Platform_LPR;
                        return recommendedPlatfom;
                    }));
                    return recommendedPlatforms;
                }));

            // EntityType is ignored so the element map leaves it unset. The report map above fills
            // it in based on the source list the item came from.
            CreateMap<Core.Proxies.SystemReportProxy.Models.RecommendedFirmware, Business.Models.RecommendedFirmware>()
                .ForMember(dst => dst.EntityType, opt => opt.Ignore());
            CreateMap<Core.Proxies.SystemReportProxy.Models.RecommendedPlatform, Business.Models.RecommendedPlatform>()
                .ForMember(dst => dst.EntityType, opt => opt.Ignore());
            // Mapped by AutoMapper's default member-name convention, with no custom members.
            CreateMap<RecFirmwareStatus, Business.Models.RecFirmwareStatus>();
        }

        private void MapBusinessToProxy()
        {
            // Each destination list keeps only the source items whose EntityType matches that
            // list's category, so an item with any other EntityType is dropped. A null
            // ModelFirmwares or ModelPlatforms yields null lists rather than empty ones. For
            // example, two Camera firmwares and one LPR firmware give a VideoModelFirmwares list
            // of two and an LPRModelFirmwares list of one.
            CreateMap<Business.Models.FirmwareReport, Core.Proxies.SystemReportProxy.Models.FirmwareReport>()
                .ForMember(dst => dst.VideoModelFirmwares, opt => opt.MapFrom((src, _) => src == null ? null : src.ModelFirmwares?.Where(x => x.EntityType == EntityType.Platform_Camera).ToList()))
                .ForMember(dst => dst.AccessControlModelFirmwares, opt => opt.MapFrom((src, _) => src == null ? null : src.ModelFirmwares?.Where(x => x.EntityType == EntityType.Platform_AccessControlUnit).ToList()))
                .ForMember(dst => dst.LPRModelFirmwares, opt => opt.MapFrom((src, _) => src == null ? null : src.ModelFirmwares?.Where(x => x.EntityType == EntityType.Platform_LPR).ToList()))
                .ForMember(dst => dst.InterfaceModuleModelFirmwares, opt => opt.MapFrom((src, _) => src == null ? null : src.ModelFirmwares?.Where(x => x.EntityType == EntityType.Platform_IO).ToList()))
                .ForMember(dst => dst.VideoModelPlatforms, opt => opt.MapFrom((src, _) => src == null ? null : src.ModelPlatforms?.Where(x => x.EntityType == EntityType.Platform_Camera).ToList()))
                .ForMember(dst => dst.AccessControlModelPlatforms, opt => opt.MapFrom((src, _) => src == null ? null : src.ModelPlatforms?.Where(x => x.EntityType == EntityType.Platform_AccessControlUnit).ToList()))
                .ForMember(dst => dst.LPRModelPlatforms, opt => opt.MapFrom((src, _) => src == null ? null : src.ModelPlatforms?.Where(x => x.EntityType == EntityType.Platform_LPR).ToList()));

            // The filtered business items are converted to proxy element types through this map
            // and the next one.
            CreateMap<Business.Models.ModelFirmware, Core.Proxies.SystemReportProxy.Models.ModelFirmware>();
            CreateMap<Business.Models.ModelPlatform, Core.Proxies.SystemReportProxy.Models.ModelPlatform>();
            // Log entries are copied to GusLog by matching member names.
            CreateMap<Common.Logging.OnlineLogEntry, GusLog>();
        }
    }
}
