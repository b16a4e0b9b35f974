/*
 * Registers AutoMapper maps between the core and business models and the download and
 * authentication modules. The constructor first adds two-way Version/string conversions, then
 * calls helper methods grouped by direction. Most maps rely on AutoMapper's member-name matching.
 * The download state map builds an UpdateState through nested calls for its status and result. The
 * two GpackType maps use explicit switches, so each source member is chosen case by case rather
 * than by number.
 */
using System;
using AutoMapper;
using TelroTo.Business.Model.Products;
using TelroTo.Business.Model.ProductModels;
using TelroTo.Business.Model.Updates;
using TelroTo.Common;
using TelroTo.Core.Models;
using DownloadState = TelroTo.Modules.Download.Business.Models.DownloadState;
using DownloadStatus = TelroTo.Modules.Download.Business.Models.DownloadStatus;
using TelroTo.Modules.Download;
using DownloadResult = TelroTo.Modules.Download.Business.Models.DownloadResult;
using TelroTo.Modules.Download.Business.Models;
using TelroTo.Modules.RecommendedFirmware.Business.Models;

namespace TelroTo.Core.AutoMapper
{
    public class CoreAutoMapperProfile : Profile
    {
        public CoreAutoMapperProfile()
        {
            // A null Version maps to a null string instead of throwing, because of the
            // null-conditional call.
            CreateMap<Version, string>().ConstructUsing((version, context) => version?.ToString());
            // Conversion never throws on bad input: "1.2.3" gives Version 1.2.3, while "abc" or
            // null makes TryParse return false and the result is null.
            CreateMap<string, Version>().ConstructUsing((s, context) => Version.TryParse(s, out var result) ? result : null);
            MapBusinessToModule();
            MapModuleToBusiness();
        }

        private void MapBusinessToModule()
        {
            MapBusinessToAuthenticationModule();
            MapBusinessToDownloadModule();
        }

        private void MapModuleToBusiness()
        {
            MapDownloadModuleToBusiness();
        }

        private void MapBusinessToAuthenticationModule()
        {
            // AutoMapper pairs members by name; the source type carries GusId and Certificate.
            CreateMap<ClientCertificateAuthenticationRequest, Modules.Core.Models.ClientCertificateAuthenticationRequest>();
        }

        private void MapDownloadModuleToBusiness()
        {
            // DownloadState is also mapped to the DownloadRequests DownloadState below, so callers
            // pick the destination by the type they ask for.
            CreateMap<DownloadState, UpdateState>()
                .ConstructUsing((downloadState, updateState) =>
                {
                    // These nested calls go through the static Mapper, not the lambda's second
                    // parameter, so they depend on the static mapper already holding the
                    // DownloadStatus and DownloadResult maps registered just below.
                    var updateStatus = Mapper.Map<DownloadStatus, UpdateStatus>(downloadState.Status);
                    var updateResult = Mapper.Map<DownloadResult, UpdateResult>(downloadState.Result);
                    // The operation is always Download, and ProgressPercentage is passed through
                    // unchanged.
                    return new UpdateState(UpdateOperation.Download, updateStatus, updateResult, downloadState.ProgressPercentage);
                });
            // These two enum maps have no custom conversion and use AutoMapper's default enum
            // mapping.
            CreateMap<DownloadStatus, UpdateStatus>();
            CreateMap<DownloadResult, UpdateResult>();
            // These five maps copy download module types into the business DownloadRequests types
            // by matching member names, with no custom conversion.
            CreateMap<DownloadRequest, TelroTo.Business.Model.DownloadRequests.DownloadRequest>();
            CreateMap<Modules.Download.Business.Models.Download, TelroTo.Business.Model.DownloadRequests.Download>();
            CreateMap<DownloadState, TelroTo.Business.Model.DownloadRequests.DownloadState>();
            CreateMap<DownloadStatus, TelroTo.Business.Model.DownloadRequests.DownloadStatus>();
            CreateMap<DownloadResult, TelroTo.Business.Model.DownloadRequests.DownloadResult>();
        }

        private void MapBusinessToDownloadModule()
        {
            // No map between Business.Model.Gpacks.GpackType and GpackType, either way: a map converts
            // by number, while AutoMapper's own enum mapping takes each member to its namesake
            // (LanguagePack is 1100027 there, 2000000 here) and only the others by number.
            // Every listed GpackType has a GpackItemType of the same name.
            CreateMap<GpackType, GpackItemType>()
                .ConvertUsing((src, dest) =>
                    {
                        // Fourteen members are listed. Any other value, such as a number cast to
                        // GpackType that names no member, falls to the default and becomes
                        // Question.
                        switch (src)
                        {
                            case GpackType.Question:
                                return GpackItemType.Question;
                            case GpackType.ProductUpdateInformation:
                                return GpackItemType.ProductUpdateInformation;
                            case GpackType.ProductUpdateInformationHistory:
                                return GpackItemType.ProductUpdateInformationHistory;
                            case GpackType.RecommendedFirmwares:
                                return GpackItemType.RecommendedFirmwares;
                            case GpackType.SystemReporting:
                                return GpackItemType.SystemReporting;
                            case GpackType.BetaProgram:
                                return GpackItemType.BetaProgram;
                            case GpackType.SelectedModels:
                                return GpackItemType.SelectedModels;
                            case GpackType.FullUpdate:
                                return GpackItemType.FullUpdate;
                            case GpackType.LanguagePack:
                                return GpackItemType.LanguagePack;
                            case GpackType.AuthenticationConfiguration:
                                return GpackItemType.AuthenticationConfiguration;
                            case GpackType.Alerts:
                                return GpackItemType.Alerts;
                            case GpackType.MasterConfiguration:
                                return GpackItemType.MasterConfiguration;
                            case GpackType.CustomPublicApiEndPoints:
                                return GpackItemType.CustomPublicApiEndPoints;
                            case GpackType.SlaveUpdates:
                                return GpackItemType.SlaveUpdates;
                            default:
                                return GpackItemType.Question;
                        }
                    }
                );
            // Question has no case here. It reaches the default, as any unlisted value does.
            CreateMap<GpackType, UpdateType>()
                .ConvertUsing((src, dest) =>
                {
                    switch (src)
                    {
                        case GpackType.ProductUpdateInformation:
                            return UpdateType.ProductUpdateInformation;
                        case GpackType.ProductUpdateInformationHistory:
                            return UpdateType.ProductUpdateInformationHistory;
                        case GpackType.RecommendedFirmwares:
                            return UpdateType.RecommendedFirmwares;
                        case GpackType.SystemReporting:
                            return UpdateType.SystemReporting;
                        case GpackType.BetaProgram:
                            return UpdateType.BetaProgram;
                        case GpackType.SelectedModels:
                            return UpdateType.SelectedModels;
                        case GpackType.FullUpdate:
                            return UpdateType.FullUpdate;
                        case GpackType.LanguagePack:
                            return UpdateType.LanguagePack;
                        case GpackType.AuthenticationConfiguration:
                            return UpdateType.AuthenticationConfiguration;
                        case GpackType.Alerts:
                            return UpdateType.Alerts; 
                        case GpackType.MasterConfiguration:
                            return UpdateType.MasterConfiguration;
                        case GpackType.CustomPublicApiEndPoints:
                            return UpdateType.CustomPublicApiEndPoints;
                        case GpackType.SlaveUpdates:
                            return UpdateType.SlaveUpdates;
                        default:
                            // The literal 0 converts implicitly to UpdateType's zero value,
                            // whichever member that is, so Question and unlisted values map to it.
                            return 0;
                    }
                });
        }
    }
}
