/*
 * Registers AutoMapper conversions for the download module. It converts Version to and from
 * string, and upgrades stored V1 download-request and download lists to V2, dropping entries whose
 * package type is blacklisted. It maps V2 serialized models to and from Business models in both
 * directions, builds business cleanup settings from V1 settings, and maps proxy request and state
 * types into Business models. The list maps call the static Mapper for each element, so the static
 * Mapper must be configured with this profile before any list is mapped.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AutoMapper;
using TelroTo.Modules.Download.Managers.Models.DownloadSettings.Serialization.V1;
using TelroTo.OnlineServiceProxy.Models.Gus;

namespace TelroTo.Modules.Download.AutoMapper
{
    /// <summary>
    /// Profile whose constructor registers every map; AutoMapper reads them when this profile is
    /// added to a configuration.
    /// </summary>
    public class SerializationAutoMapperProfile : Profile
    {
        public SerializationAutoMapperProfile()
        {
            // A null Version maps to a null string instead of failing; otherwise Version.ToString
            // is used, e.g. 1.2.3 becomes "1.2.3".
            CreateMap<Version, string>().ConstructUsing(version => version == null ? (string)null : version.ToString());
            // Version.TryParse lets input that does not parse become null instead of throwing,
            // while "1.2.3" becomes Version 1.2.3.
            CreateMap<string, Version>().ConstructUsing((s, context) =>
                {
                    Version version;
                    return Version.TryParse(s, out version) ? version : null;
                });

            // Each helper registers one group of maps, and none of them depends on another having
            // run first.
            ConfigureDownloadRequestV2();
            ConfigureDownloadV2();
            ConfigureDownloadSettingsV1();
            ConfigureProxyV1();
        }

        /// <summary>
        /// Registers the V1 to V2 upgrade for serialized download requests, then two-way maps
        /// between the V2 request models and the Business request models.
        /// </summary>
        private void ConfigureDownloadRequestV2()
        {
            // Requests whose download has one of these package types are dropped during the V1 to
            // V2 list upgrade rather than converted.
            var blackListedGpackTypes = new List<Managers.Models.DownloadRequest.Serialization.V1.GpackType>
                {
                    Managers.Models.DownloadRequest.Serialization.V1.GpackType.None,
                    Managers.Models.DownloadRequest.Serialization.V1.GpackType.DecisionSupportSystem
                };

            // Items with a null Download are removed before the type test, so x.Download.Type is
            // never read on null; e.g. items typed None, DecisionSupportSystem and any other type
            // leave only the last. Survivors are converted through the static Mapper, not the
            // current mapping context.
            CreateMap<Managers.Models.DownloadRequest.Serialization.V1.DownloadRequestList, Managers.Models.DownloadRequest.Serialization.V2.DownloadRequestList>()
                .ForMember(dst => dst.Items, opt => opt.MapFrom((src, _) => src.Items.Where(x => x.Download != null && !blackListedGpackTypes.Contains(x.Download.Type)).Select(Mapper.Map<Managers.Models.DownloadRequest.Serialization.V1.DownloadRequest, Managers.Models.DownloadRequest.Serialization.V2.DownloadRequest>).ToList()));

            // Download requests
            CreateMap<Managers.Models.DownloadRequest.Serialization.V1.DownloadRequest, Managers.Models.DownloadRequest.Serialization.V2.DownloadRequest>();
            // GusRouteIds keeps the default value of the new V2 object instead of being filled
            // from the source. IncludeBase reuses the member rules of the base request map for the
            // proxy subtype.
            CreateMap<Managers.Models.DownloadRequest.Serialization.V1.ProxyDownloadRequest, Managers.Models.DownloadRequest.Serialization.V2.ProxyDownloadRequest>()
                .ForMember(dst => dst.GusRouteIds, opt => opt.Ignore())
                .IncludeBase<Managers.Models.DownloadRequest.Serialization.V1.DownloadRequest, Managers.Models.DownloadRequest.Serialization.V2.DownloadRequest>();
            // IncludeBase makes the app subtype reuse the member rules of the base request map.
            CreateMap<Managers.Models.DownloadRequest.Serialization.V1.AppDownloadRequest, Managers.Models.DownloadRequest.Serialization.V2.AppDownloadRequest>()
                .IncludeBase<Managers.Models.DownloadRequest.Serialization.V1.DownloadRequest, Managers.Models.DownloadRequest.Serialization.V2.DownloadRequest>();

            // Subtypes
            CreateMap<Managers.Models.DownloadRequest.Serialization.V1.Download, Managers.Models.DownloadRequest.Serialization.V2.Download>();
            // The enum and subtype maps below let the request maps convert nested members between
            // the V1 and V2 namespaces.
            CreateMap<Managers.Models.DownloadRequest.Serialization.V1.GpackType, Managers.Models.DownloadRequest.Serialization.V2.GpackType>();
            CreateMap<Managers.Models.DownloadRequest.Serialization.V1.DownloadState, Managers.Models.DownloadRequest.Serialization.V2.DownloadState>();
            CreateMap<Managers.Models.DownloadRequest.Serialization.V1.DownloadStatus, Managers.Models.DownloadRequest.Serialization.V2.DownloadStatus>();
            CreateMap<Managers.Models.DownloadRequest.Serialization.V1.DownloadResult, Managers.Models.DownloadRequest.Serialization.V2.DownloadResult>();
            CreateMap<Managers.Models.DownloadRequest.Serialization.V1.DownloadErrorCode, Managers.Models.DownloadRequest.Serialization.V2.DownloadErrorCode>();

            // Business model
            CreateMap<Managers.Models.DownloadRequest.Serialization.V2.DownloadRequestList, IEnumerable<Business.Models.DownloadRequest>>().ConvertUsing(
                list => list.Items.Select(Mapper.Map<Managers.Models.DownloadRequest.Serialization.V2.DownloadRequest, Business.Models.DownloadRequest>).ToList());
            // The reverse direction wraps the converted items in a new V2 list object, so a V2
            // list written this way holds exactly the given business requests, with no filtering.
            CreateMap<IEnumerable<Business.Models.DownloadRequest>, Managers.Models.DownloadRequest.Serialization.V2.DownloadRequestList>().ConvertUsing(
                list => new Managers.Models.DownloadRequest.Serialization.V2.DownloadRequestList { Items = list.Select(Mapper.Map<Business.Models.DownloadRequest, Managers.Models.DownloadRequest.Serialization.V2.DownloadRequest>).ToList() });
            // Each V2 type has a matching Business map in both directions, so data can be loaded
            // and saved. The base pair is what the subtype maps below pull in with IncludeBase.
            CreateMap<Managers.Models.DownloadRequest.Serialization.V2.DownloadRequest, Business.Models.DownloadRequest>();
            CreateMap<Business.Models.DownloadRequest, Managers.Models.DownloadRequest.Serialization.V2.DownloadRequest>();
            CreateMap<Managers.Models.DownloadRequest.Serialization.V2.ProxyDownloadRequest, Business.Models.ProxyDownloadRequest>()
                .IncludeBase<Managers.Models.DownloadRequest.Serialization.V2.DownloadRequest, Business.Models.DownloadRequest>();
            CreateMap<Business.Models.ProxyDownloadRequest, Managers.Models.DownloadRequest.Serialization.V2.ProxyDownloadRequest>()
                .IncludeBase<Business.Models.DownloadRequest, Managers.Models.DownloadRequest.Serialization.V2.DownloadRequest>();
            CreateMap<Managers.Models.DownloadRequest.Serialization.V2.AppDownloadRequest, Business.Models.AppDownloadRequest>()
                .IncludeBase<Managers.Models.DownloadRequest.Serialization.V2.DownloadRequest, Business.Models.DownloadRequest>();
            CreateMap<Business.Models.AppDownloadRequest, Managers.Models.DownloadRequest.Serialization.V2.AppDownloadRequest>()
                .IncludeBase<Business.Models.DownloadRequest, Managers.Models.DownloadRequest.Serialization.V2.DownloadRequest>();
            CreateMap<Managers.Models.DownloadRequest.Serialization.V2.Download, Business.Models.Download>();
            CreateMap<Business.Models.Download, Managers.Models.DownloadRequest.Serialization.V2.Download>();
            // The paired enum maps let the nested type, state, status, result and error-code
            // members convert when a whole request is mapped either way.
            CreateMap<Managers.Models.DownloadRequest.Serialization.V2.GpackType, Business.Models.GpackType>();
            CreateMap<Business.Models.GpackType, Managers.Models.DownloadRequest.Serialization.V2.GpackType>();
            CreateMap<Managers.Models.DownloadRequest.Serialization.V2.DownloadState, Business.Models.DownloadState>();
            CreateMap<Business.Models.DownloadState, Managers.Models.DownloadRequest.Serialization.V2.DownloadState>();
            CreateMap<Managers.Models.DownloadRequest.Serialization.V2.DownloadStatus, Business.Models.DownloadStatus>();
            CreateMap<Business.Models.DownloadStatus, Managers.Models.DownloadRequest.Serialization.V2.DownloadStatus>();
            CreateMap<Managers.Models.DownloadRequest.Serialization.V2.DownloadResult, Business.Models.DownloadResult>();
            CreateMap<Business.Models.DownloadResult, Managers.Models.DownloadRequest.Serialization.V2.DownloadResult>();
            CreateMap<Managers.Models.DownloadRequest.Serialization.V2.DownloadErrorCode, Business.Models.DownloadErrorCode>();
            CreateMap<Business.Models.DownloadErrorCode, Managers.Models.DownloadRequest.Serialization.V2.DownloadErrorCode>();
        }

        /// <summary>
        /// Same pattern as the request maps, for stored download entries: a V1 to V2 list upgrade
        /// with blacklist filtering, then two-way V2 and Business maps.
        /// </summary>
        private void ConfigureDownloadV2()
        {
            // A separate blacklist is needed because this GpackType is a distinct enum in the
            // Download serialization namespace. Entries are themselves downloads, so they are
            // filtered on their own Type with no null-Download check.
            var blackListedGpackTypes = new List<Managers.Models.Download.Serialization.V1.GpackType>
                {
                    Managers.Models.Download.Serialization.V1.GpackType.None,
                    Managers.Models.Download.Serialization.V1.GpackType.DecisionSupportSystem
                };

            // Database model
            CreateMap<Managers.Models.Download.Serialization.V1.DownloadList, Managers.Models.Download.Serialization.V2.DownloadList>()
                .ForMember(dst => dst.Items, opt => opt.MapFrom((src, _) => src.Items.Where(x => !blackListedGpackTypes.Contains(x.Type)).Select(Mapper.Map<Managers.Models.Download.Serialization.V1.Download, Managers.Models.Download.Serialization.V2.Download>).ToList()));

            // Download
            CreateMap<Managers.Models.Download.Serialization.V1.Download, Managers.Models.Download.Serialization.V2.Download>();
            // Lets the Type member convert when a single V1 download is upgraded to V2.
            CreateMap<Managers.Models.Download.Serialization.V1.GpackType, Managers.Models.Download.Serialization.V2.GpackType>();

            // Business model
            CreateMap<Managers.Models.Download.Serialization.V2.DownloadList, IEnumerable<Business.Models.Download>>().ConvertUsing(
                list => list.Items.Select(Mapper.Map<Managers.Models.Download.Serialization.V2.Download, Business.Models.Download>).ToList());
            // Rebuilds a V2 list from business downloads without filtering, converting each item
            // through the static Mapper.
            CreateMap<IEnumerable<Business.Models.Download>, Managers.Models.Download.Serialization.V2.DownloadList>().ConvertUsing(
                list => new Managers.Models.Download.Serialization.V2.DownloadList { Items = list.Select(Mapper.Map<Business.Models.Download, Managers.Models.Download.Serialization.V2.Download>).ToList() });
            // Paired maps so single downloads round-trip between storage and business form.
            CreateMap<Managers.Models.Download.Serialization.V2.Download, Business.Models.Download>();
            CreateMap<Business.Models.Download, Managers.Models.Download.Serialization.V2.Download>();
            CreateMap<Managers.Models.Download.Serialization.V2.GpackType, Business.Models.GpackType>();
            CreateMap<Business.Models.GpackType, Managers.Models.Download.Serialization.V2.GpackType>();
        }

        /// <summary>
        /// Settings are mapped one way only, and each converter sets business properties by hand
        /// instead of relying on member matching.
        /// </summary>
        private void ConfigureDownloadSettingsV1()
        {
            // Creates one way mapping from V1 to business object because business model is never sent back to clients.
            CreateMap<DownloadModuleCleanupSettings, Business.Models.DownloadModuleCleanupSettings>()
                .ConvertUsing((src, destination) =>
                    {
                        // Starting from a new business object keeps its own default values. Only
                        // V1 values that are set overwrite them, e.g. a source with only
                        // DownloadRequestExpiryDays = 30 yields defaults plus that one value.
                        var dst = new Business.Models.DownloadModuleCleanupSettings();

                        if (src.MinScheduleCleanupTimeout.HasValue)
                            dst.MinScheduleCleanupTimeout = src.MinScheduleCleanupTimeout.Value;
                        if (src.MaxScheduleCleanupTimeout.HasValue)
                            dst.MaxScheduleCleanupTimeout = src.MaxScheduleCleanupTimeout.Value;
                        if (src.DownloadRequestExpiryDays.HasValue)
                            dst.DownloadRequestExpiryDays = src.DownloadRequestExpiryDays.Value;
                        if (src.ProxyDownloadRequestExpiryDays.HasValue)
                            dst.ProxyDownloadRequestExpiryDays = src.ProxyDownloadRequestExpiryDays.Value;

                        return dst;
                    });
            // Same override-only-when-set rule for the cache cleanup settings, covering the expiry
            // days for each download kind and the schedule timeout bounds.
            CreateMap<DownloadCacheCleanupSettings, Business.Models.DownloadCacheCleanupSettings>()
                .ConvertUsing((src, destination) =>
                    {
                        // Any V1 property left null falls back to whatever default this new
                        // business object starts with.
                        var dst = new Business.Models.DownloadCacheCleanupSettings();

                        if (src.UnknownDownloadsExpiryDays.HasValue)
                            dst.UnknownDownloadsExpiryDays = src.UnknownDownloadsExpiryDays.Value;
                        if (src.MandatoryDownloadsExpiryDays.HasValue)
                            dst.MandatoryDownloadsExpiryDays = src.MandatoryDownloadsExpiryDays.Value;
                        if (src.SecurityCenterDownloadsExpiryDays.HasValue)
                            dst.SecurityCenterDownloadsExpiryDays = src.SecurityCenterDownloadsExpiryDays.Value;
                        if (src.SecurityCenterProductsDownloadsExpiryDays.HasValue)
                            dst.SecurityCenterProductsDownloadsExpiryDays = src.SecurityCenterProductsDownloadsExpiryDays.Value; ;
                        if (src.WindowsDownloadsExpiryDays.HasValue)
                            dst.WindowsDownloadsExpiryDays = src.WindowsDownloadsExpiryDays.Value;
                        if (src.FirmwareDownloadsExpiryDays.HasValue)
                            dst.FirmwareDownloadsExpiryDays = src.FirmwareDownloadsExpiryDays.Value;
                        if (src.TempDownloadsExpiryDays.HasValue)
                            dst.TempDownloadsExpiryDays = src.TempDownloadsExpiryDays.Value;
                        if (src.MinScheduleCleanupTimeout.HasValue)
                            dst.MinScheduleCleanupTimeout = src.MinScheduleCleanupTimeout.Value;
                        if (src.MaxScheduleCleanupTimeout.HasValue)
                            dst.MaxScheduleCleanupTimeout = src.MaxScheduleCleanupTimeout.Value;

                        return dst;
                    });
        }

        /// <summary>
        /// Maps the unqualified DownloadRequest and DownloadState types resolved through the
        /// imported namespaces into Business models.
        /// </summary>
        private void ConfigureProxyV1()
        {
            // Id, Download and ErrorCodes are not taken from the source, so they keep the default
            // values of the new business request.
            CreateMap<DownloadRequest, Business.Models.DownloadRequest>()
                .ForMember(x => x.Id, opt => opt.Ignore())
                .ForMember(x => x.Download, opt => opt.Ignore())
                .ForMember(x => x.ErrorCodes, opt => opt.Ignore());
            // The source carries one status value, while the business state splits it into a
            // progress status plus an outcome.
            CreateMap<DownloadState, Business.Models.DownloadState>()
                .ConvertUsing((src, destination) =>
                    {
                        // These defaults stay in place for any status value not tested below,
                        // giving None and None.
                        var sts = Business.Models.DownloadStatus.None;
                        var res = Business.Models.DownloadResult.None;
                        // Wait and Doing map to the matching in-progress status with no result
                        // yet.
                        if (src.Status == DownloadStatus.Wait)
                        {
                            sts = Business.Models.DownloadStatus.Wait;
                            res = Business.Models.DownloadResult.None;
                        }
                        else if (src.Status == DownloadStatus.Doing)
                        {
                            sts = Business.Models.DownloadStatus.Doing;
                            res = Business.Models.DownloadResult.None;
                        }
                        else if (src.Status == DownloadStatus.Success)
                        {
                            // Success and Failure both mean the download has finished, so the
                            // status becomes Done and the outcome goes into the result, e.g.
                            // Failure gives Done with result Failure.
                            sts = Business.Models.DownloadStatus.Done;
                            res = Business.Models.DownloadResult.Success;
                        }
                        else if (src.Status == DownloadStatus.Failure)
                        {
                            sts = Business.Models.DownloadStatus.Done;
                            res = Business.Models.DownloadResult.Failure;
                        }

                        // The progress percentage passes through unchanged, whatever status branch
                        // was taken.
                        return new Business.Models.DownloadState(sts, res, src.ProgressPercentage);
                    });
        }
    }
}
