/*
 * Builds the AutoMapper maps that turn business objects into the SignalR shapes for three client
 * families: legacy, web and master. These objects cover service state, updates, alerts, slaves and
 * configuration. The constructor registers Version/string conversions first, then adds each group
 * of maps. Most maps copy members with the same names. A few ignore destination members, fill them
 * in after-map actions, or use the hand-written converters nested below. Those converters and
 * after-maps call the static Mapper for sub-objects, so the maps they need must be in the static
 * Mapper's configuration. The update-list converter uses the private static helpers to work out
 * product type, download flag and install state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AutoMapper;
using TelroTo.Business.Model.Alerts;
using TelroTo.Business.Model.ProductModels;
using TelroTo.Business.Model.SignalR.Legacy;
using TelroTo.Business.Model.SignalR.Master;
using TelroTo.Business.Model.SignalR.Web;
using TelroTo.Business.Model.Updates;
using TelroTo.Common;
using TelroTo.Common.Helpers;
using TelroTo.Common.Resources;
// The business update types; SignalR.Master and SignalR.Web have their own of the same names.
using Update = TelroTo.Business.Model.Updates.Update;
using UpdateState = TelroTo.Business.Model.Updates.UpdateState;
using UpdateOperation = TelroTo.Business.Model.Updates.UpdateOperation;
using UpdateStatus = TelroTo.Business.Model.Updates.UpdateStatus;
using UpdateResult = TelroTo.Business.Model.Updates.UpdateResult;

namespace TelroTo.Business.Model.SignalR
{
    public class SignalRAutoMapperProfile : Profile
    {
        public SignalRAutoMapperProfile()
        {
            // A null Version maps to null instead of failing on ToString.
            this.CreateMap<Version, string>().ConstructUsing(version => version != null ? version.ToString() : null);
            // A string that fails TryParse (for example "abc", or null) gives a null Version, and
            // "1.2.3" gives Version 1.2.3, so bad input never throws here.
            this.CreateMap<string, Version>().ConstructUsing((s, context) => Version.TryParse(s, out Version result) ? result : null);

            // Each group only adds maps to this profile, so their calls can be reordered without
            // changing the result.
            this.ConfigureLegacyModels();
            this.ConfigureWebModels();
            this.ConfigureMasterModels();
        }

        private void ConfigureLegacyModels()
        {
            // ApiVersion is left at its default. State is ignored because its source member has a
            // different name (UpdateState) and is set in the after-map instead.
            this.CreateMap<GusState, TelroTo.Business.Model.SignalR.Legacy.GusState>()
                .ForMember(x => x.ApiVersion, opt => opt.Ignore())
                .ForMember(x => x.State, opt => opt.Ignore())
                .AfterMap((src, dest) =>
                {
                    // This goes through the static Mapper, so it relies on the UpdateServiceState
                    // map registered below being in that configuration.
                    dest.State = Mapper.Map<TelroTo.Common.UpdateServiceState, TelroTo.Business.Model.SignalR.Legacy.UpdateServiceState>(src.UpdateState);
                });

            // These maps copy members by name, and the nested result, option and enum maps after
            // them let members of those types be mapped as well.
            this.CreateMap<ProductModels.LocalProductsAndUpdatesResults, Legacy.LocalProductsAndUpdatesResults>();
            this.CreateMap<ProductModels.LocalProductsAndUpdatesResult, Legacy.LocalProductsAndUpdatesResult>();
            this.CreateMap<ProductModels.CheckForUpdateProductResult, Legacy.CheckForUpdateProductResult>();
            this.CreateMap<Updates.UpdateOptionsInformation, Legacy.UpdateOptionsInformation>();
            this.CreateMap<TelroTo.Common.UpdateServiceState, Legacy.UpdateServiceState>();
            this.CreateMap<TelroTo.Common.GpackItemType, Legacy.GpackItemType>();
            this.CreateMap<Updates.UpdateSeverity, Legacy.UpdateSeverity>();
            this.CreateMap<Updates.UpdateOptions, Legacy.UpdateOptions>();
        }

        private void ConfigureWebModels()
        {
            this.CreateMap<TelroTo.Common.GusVersionComparison, Web.GusVersionComparison>();
            // GusVersionComparison is left unset by this map. Version is sent as text, so a
            // Version of 2.1 becomes "2.1", and a null Version becomes null.
            this.CreateMap<GusState, TelroTo.Business.Model.SignalR.Web.GusState>()
                .ForMember(dst => dst.GusVersionComparison, opt => opt.Ignore())
                .ForMember(dst => dst.Version, opt => opt.MapFrom(src => src.Version != null ? src.Version.ToString() : null));
            this.CreateMap<NotificationSeverity, Web.NotificationSeverity>();
            this.CreateMap<Updates.UpdateOptionsInformation, Web.UpdateOptionsInformation>();
            this.CreateMap<TelroTo.Common.UpdateServiceState, Web.UpdateServiceState>();
            this.CreateMap<Updates.UpdateOptions, Web.UpdateOptions>();
            this.CreateMap<Updates.UpdateSeverity, Web.UpdateSeverity>();
            // The whole list goes through UpdatesConverter because each item's PrerequisiteId is
            // found by searching the other items in the same list.
            this.CreateMap<List<Update>, List<TelroTo.Business.Model.SignalR.Web.CheckForUpdateProductResult>>().ConvertUsing(new UpdatesConverter());
            this.CreateMap<SlaveEnrollmentState, TelroTo.Business.Model.SignalR.Web.SlaveEnrollmentState>();
            // Type, LastSync and Products are left unset. AlertCount is 0 when the Alerts list is
            // null.
            this.CreateMap<Slave, TelroTo.Business.Model.SignalR.Web.Slave>()
                .ForMember(x => x.Type, opt => opt.Ignore())
                .ForMember(x => x.LastSync, opt => opt.Ignore())
                .ForMember(x => x.Products, opt => opt.Ignore())
                .ForMember(x => x.AlertCount, opt => opt.MapFrom((src, _) => src.Alerts?.Count ?? 0))
                .ForMember(x => x.MostSevereAlertLevel, opt => opt.MapFrom((src, _) =>
                {
                    // Error is checked before Warning, so alerts [Warning, Error] give Error. A
                    // slave with only Success alerts gives None, because Success is not looked for
                    // here, unlike the AlertLevel map below.
                    if (src.Alerts?.FirstOrDefault(x => x.Level == TelroTo.Business.Model.Alerts.AlertLevel.Error) != null)
                    {
                        return Web.AlertLevel.Error;
                    }

                    if (src.Alerts?.FirstOrDefault(x => x.Level == TelroTo.Business.Model.Alerts.AlertLevel.Warning) != null)
                    {
                        return Web.AlertLevel.Warning;
                    }

                    return Web.AlertLevel.None;
                }));

            this.CreateMap<EntityOperationType, Web.EntityOperationType>();
            // The switch maps each level explicitly instead of by name or value. Any level not
            // listed becomes None.
            this.CreateMap<Alerts.AlertLevel, Web.AlertLevel>().ConvertUsing((src, dest) =>
            {
                switch (src)
                {
                    case Alerts.AlertLevel.Error:
                        return Web.AlertLevel.Error;
                    case Alerts.AlertLevel.Warning:
                        return Web.AlertLevel.Warning;
                    case Alerts.AlertLevel.Success:
                        return Web.AlertLevel.Success;
                    default:
                        return Web.AlertLevel.None;
                }
            });

            // The base map ignores Id and Timestamp. The Include calls make a DiagnosticAlert or
            // CompatibilityAlert, mapped as Alerts.Alert, use its own map below.
            this.CreateMap<Alerts.Alert, Web.Alert>()
                .ForMember(x => x.Id, opt => opt.Ignore())
                .ForMember(x => x.Timestamp, opt => opt.Ignore())
                .Include<DiagnosticAlert, Web.Alert>()
                .Include<CompatibilityAlert, Web.Alert>();
            // Diagnostic alerts carry their Id. A Timestamp equal to DateTime.MinValue counts as
            // unset and becomes null. Any other value is written in the round-trip "o" format.
            this.CreateMap<DiagnosticAlert, Web.Alert>()
                .ForMember(x => x.Id, opt => opt.MapFrom(y => y.Id))
                .ForMember(x => x.Timestamp, opt => opt.MapFrom((src, _) => src.Timestamp == DateTime.MinValue ? null : src.Timestamp.ToString("o")));
            // Compatibility alerts send neither Id nor Timestamp.
            this.CreateMap<CompatibilityAlert, Web.Alert>()
                .ForMember(x => x.Id, opt => opt.Ignore())
                .ForMember(x => x.Timestamp, opt => opt.Ignore());

            // Message is a resource string chosen by ErrorCode. Any code not listed falls to the
            // try-again message.
            this.CreateMap<TelroTo.Business.Model.Authentication.UpdateService.SystemVerificationResult, Web.SystemVerificationResult>()
                .ForMember(x => x.Message, opt => opt.MapFrom((src, _) =>
                {
                    switch (src.ErrorCode)
                    {
                        case SystemVerificationErrorCodes.None:
                            return CommonResources.STE_MESSAGE_SYSTEM_VERIFIED_SUCCESSFULLY;
                        case SystemVerificationErrorCodes.NotVerified:
                            return CommonResources.STE_MESSAGE_SYSTEM_VERIFICATION_NEVER_OCCURRED;
                        case SystemVerificationErrorCodes.MachineIsNotMain:
                            return CommonResources.STE_MESSAGE_SYSTEM_VERIFICATION_CAN_ONLY_OCCUR_ON_MAIN_GUS;
                        case SystemVerificationErrorCodes.FailedToVerifySystem:
                            return CommonResources.STE_MESSAGE_SYSTEM_COULD_NOT_BE_VERIFIED;
                        case SystemVerificationErrorCodes.FailedToRetrieveToken:
                            return CommonResources.STE_MESSAGE_SYSTEM_COULD_NOT_BE_VERIFIED_SERVER_ERROR;
                        default:
                            return CommonResources.STE_MESSAGE_SYSTEM_COULD_NOT_BE_VERIFIED_TRY_AGAIN;
                    }
                }))
                .ForMember(x => x.Timestamp, opt => opt.MapFrom(y => y.Timestamp.ToLocalTime().ToString("g")));

        }

        private void ConfigureMasterModels()
        {
            // Configuration and peer entries are built by the converters below rather than by name
            // matching.
            this.CreateMap<GusConfiguration, MasterConfiguration>().ConvertUsing(new ConfigurationConverter());
            this.CreateMap<PeerConfiguration, Proxy>().ConvertUsing(new PeerConfigurationConverter());
            this.CreateMap<TelroTo.Common.CollectionPolicy, Master.CollectionPolicy>();

            this.CreateMap<Master.EnrollmentState, TelroTo.Business.Model.SignalR.Master.EnrollmentState>();
            // A slave's enrollment state is sent to master clients as Master.EnrollmentState.
            this.CreateMap<SlaveEnrollmentState, TelroTo.Business.Model.SignalR.Master.EnrollmentState>();
        }

        /// <summary>
        /// Turns an update type into the web product category with an explicit switch. Any type not
        /// listed, for example a new one, becomes None.
        /// </summary>
        private static Web.GpackItemType GetGpackItemType(UpdateType updateType, Guid productId)
        {
            switch (updateType)
            {
                case UpdateType.LorleTro:
                    return Web.GpackItemType.UpdaterService;
                case UpdateType.LantedorSelfUpdater:
                    return Web.GpackItemType.SelfUpdater;
                case UpdateType.SystemAvailabilityMonitor:
                    return Web.GpackItemType.SystemAvailabilityMonitorAgent;
                case UpdateType.SecurityCenterSr:
                    return Web.GpackItemType.SecurityCenterSr;
                case UpdateType.SecurityCenterCu:
                    return Web.GpackItemType.SecurityCenterCu;
                case UpdateType.SecurityCenterSdk:
                    return Web.GpackItemType.SecurityCenterSdk;
                case UpdateType.SecurityCenterMobile:
                    return Web.GpackItemType.SecurityCenterMobile;
                case UpdateType.Patroller:
                    return Web.GpackItemType.Patroller;
                case UpdateType.Talrorix:
                    return Web.GpackItemType.Talrorix;
                case UpdateType.Plugin:
                    return Web.GpackItemType.Plugin;
                case UpdateType.Windows:
                    return Web.GpackItemType.Microsoft;
                case UpdateType.Firmware:
                    return Web.GpackItemType.Firmware;
                case UpdateType.StreamvaultControlPanel:
                    return Web.GpackItemType.Streamvault;
                default:
                    return Web.GpackItemType.None;
            }
        }

        /// <summary>
        /// A null state gives a null Operation, which reaches the default case and returns false.
        /// </summary>
        private static bool GetIsProductDownloaded(UpdateState updateState)
        {
            switch (updateState?.Operation)
            {
                case UpdateOperation.Download:
                    // During Download, only a finished, successful step counts: Download+Doing
                    // gives false, Download+Done+Success gives true, and Download+Done with any
                    // other result gives false.
                    return updateState.Status == UpdateStatus.Done &&
                           updateState.Result == UpdateResult.Success;

                // Once the state has reached Extract or Install, the product counts as downloaded
                // whatever its status or result.
                case UpdateOperation.Extract:
                case UpdateOperation.Install:
                    return true;

                default:
                    return false;
            }
        }

        /// <summary>
        /// Only the Install operation produces text, named after an InstallationProgress value.
        /// Other operations, a null state, or a status outside Wait, Doing and Done give an empty
        /// string.
        /// </summary>
        private static string GetUpdateState(UpdateState updateState)
        {
            if (updateState?.Operation == UpdateOperation.Install)
            {
                switch (updateState.Status)
                {
                    case UpdateStatus.Wait:
                        return InstallationProgress.Install.ToString();
                    case UpdateStatus.Doing:
                        return InstallationProgress.Install_Doing.ToString();
                    case UpdateStatus.Done:

                        // With Done, Success gives "Install_Successful" and Warning gives
                        // "Install_Warning". Any other result gives "Install_Failed".
                        if (updateState.Result == UpdateResult.Success)
                            return InstallationProgress.Install_Successful.ToString();
                        else if (updateState.Result == UpdateResult.Warning)
                            return InstallationProgress.Install_Warning.ToString();

                        return InstallationProgress.Install_Failed.ToString();
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Converts a whole list at once so each item can refer to its siblings.
        /// </summary>
        private class UpdatesConverter : ITypeConverter<List<Update>, List<Web.CheckForUpdateProductResult>>
        {
            public List<Web.CheckForUpdateProductResult> Convert(List<Update> source, List<Web.CheckForUpdateProductResult> destination, ResolutionContext context)
            {
                // A null list maps to null, not to an empty list.
                if (source == null)
                {
                    return null;
                }

                List<Web.CheckForUpdateProductResult> results = new List<Web.CheckForUpdateProductResult>();
                // Produces one result per update, in source order. Sub-objects go through the
                // static Mapper and the profile's static helpers. FriendlyUpdateSize is set when
                // OptionsInfo is null or its Options include Download, because a null comparison
                // is not equal to false. It is null only when options exist without the Download
                // flag.
                results.AddRange(source.Select(update =>
                {
                    Web.CheckForUpdateProductResult result = new TelroTo.Business.Model.SignalR.Web.CheckForUpdateProductResult
                    {
                        Name = update.Name,
                        ProductType = SignalRAutoMapperProfile.GetGpackItemType(update.Type, update.ProductId),
                        NewVersion = update.Version,
                        ReleaseNotesUrl = update.ReleaseNotesUrl,
                        FriendlyVersionName = VersionHelper.GetProductReleaseFriendlyName(update.DisplayName),
                        UpdateSeverity = Mapper.Map<TelroTo.Business.Model.Updates.UpdateSeverity, Web.UpdateSeverity>(update.Severity),
                        OptionsInfo = Mapper.Map<Updates.UpdateOptionsInformation, Web.UpdateOptionsInformation>(update.OptionsInfo),
                        Id = update.Id,
                        PrerequisiteId = this.GetPrerequisiteId(source, update.Prerequisite),
                        IsUpdateRequired = update.IsUpdateRequired,
                        IsProductDownloaded = SignalRAutoMapperProfile.GetIsProductDownloaded(update.State),
                        State = SignalRAutoMapperProfile.GetUpdateState(update.State),
                        ProductId = update.ProductId,
                        FriendlyUpdateSize = update.OptionsInfo?.Options.HasFlag(Updates.UpdateOptions.Download) != false ? FriendlyUpdateSizeHelper.GetFriendlyUpdateSize(update.FileSize, 1) : null
                    };

                    return result;
                }));
                return results;
            }

            /// <summary>
            /// Looks up the prerequisite by Hash within the same list and returns the Id of the
            /// first match.
            /// </summary>
            private int? GetPrerequisiteId(List<Update> updates, PrerequisiteUpdate prerequisite)
            {
                // An update with no prerequisite has no PrerequisiteId.
                if (prerequisite == null)
                {
                    return null;
                }

                // The loop returns on its first match, so when several updates share the hash, the
                // earliest one in the list wins.
                foreach (Update product in updates.Where(product => product.Hash == prerequisite.Hash))
                {
                    return product.Id;
                }

                // A prerequisite whose hash matches nothing in the list gives null.
                return null;
            }
        }

        private class ConfigurationConverter : ITypeConverter<GusConfiguration, MasterConfiguration>
        {
            /// <summary>
            /// Builds the master configuration by hand because the member names and nesting differ
            /// from the source.
            /// </summary>
            public MasterConfiguration Convert(GusConfiguration source, MasterConfiguration destination, ResolutionContext context)
            {
                if (source == null)
                {
                    // A null configuration gives a null result.
                    return null;
                }

                // Unset nullable flags become false. Proxies are mapped through the static Mapper,
                // which applies the PeerConfiguration-to-Proxy map to each list element.
                return new MasterConfiguration
                {
                    DisableAutoUpdate = source.ForceDisableBackgroundCheck.GetValueOrDefault(),
                    DisableWebInterfaceExternally = source.IsLocalMachineOnly.GetValueOrDefault(),
                    DownloadConfiguration = new DownloadConfiguration
                    {
                        Path = source.DownloadSettings.DownloadPath
                    },
                    LogConfiguration = new LogConfiguration
                    {
                        Path = source.LogSettings.LogPath,
                        RetentionDays = source.LogSettings.RetentionPeriod
                    },
                    Proxies = Mapper.Map<List<PeerConfiguration>, List<Proxy>>(source.PeerConfiguration)
                };
            }
        }

        private class PeerConfigurationConverter : ITypeConverter<PeerConfiguration, Proxy>
        {
            /// <summary>
            /// Only the peer's Identifier is carried over, as the proxy Address. A null peer maps
            /// to null.
            /// </summary>
            public Proxy Convert(PeerConfiguration source, Proxy destination, ResolutionContext context)
            {
                if (source == null)
                {
                    return null;
                }

                return new Proxy
                {
                    Address = source.Identifier,
                };
            }
        }
    }
}
