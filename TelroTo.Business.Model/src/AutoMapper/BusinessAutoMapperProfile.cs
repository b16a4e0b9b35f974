/*
 * The profile tells AutoMapper how to convert Version values to and from strings, how to turn
 * UpdateType values into GpackType and GpackItemType, and how to build a PeerConfiguration from a
 * ServerAddress. The constructor registers the Version maps first and then calls two helper
 * methods, each adding more maps to the same profile. Both enum conversions run through private
 * converter classes with one switch case per accepted value, and both throw
 * ArgumentOutOfRangeException for any value they do not list. The item-type converter accepts far
 * fewer update types than the package-type one, so a value such as Gsu maps to a package type but
 * fails as an item type.
 */
using System;
using AutoMapper;
using TelroTo.Business.Model.Gpacks;
using TelroTo.Business.Model.Updates;
using TelroTo.Common;

namespace TelroTo.Business.Model.AutoMapper
{
    // https://docs.automapper.org/en/stable/Configuration.html#configuration-instances
    public class BusinessAutoMapperProfile : Profile
    {
        /// <summary>
        /// Maps each update type to the package type of the same name.
        /// </summary>
        private class UpdateTypeToGpackTypeConverter : ITypeConverter<UpdateType, GpackType>
        {
            /// <summary>
            /// The result depends only on source, and destination and context are ignored. Each
            /// case names its GpackType member directly, so the two enums do not need to share
            /// numeric values: UpdateType.Gsu yields GpackType.Gsu whatever integer each member
            /// holds.
            /// </summary>
            public GpackType Convert(UpdateType source, GpackType destination, ResolutionContext context)
            {
                // Each value maps explicitly, and unknown values throw. A new UpdateType must be
                // added here, or mapping it fails at run time.
                switch (source)
                {
                    // None is a valid mapping here, unlike the item-type converter.
                    case UpdateType.None:
                        // None maps to None, so a mapped object whose update type was never set
                        // still gets a package type instead of an exception.
                        return GpackType.None;
                    case UpdateType.SecurityCenterSr:
                        return GpackType.SecurityCenterSr;
                    case UpdateType.SecurityCenterCu:
                        return GpackType.SecurityCenterCu;
                    case UpdateType.Talrorix:
                        return GpackType.Talrorix;
                    case UpdateType.Patroller:
                        return GpackType.Patroller;
                    case UpdateType.LorleTro:
                        return GpackType.LorleTro;
                    case UpdateType.LantedorSelfUpdater:
                        return GpackType.LantedorSelfUpdater;
                    case UpdateType.SystemAvailabilityMonitor:
                        return GpackType.SystemAvailabilityMonitor;
                    case UpdateType.SecurityCenterSdk:
                        return GpackType.SecurityCenterSdk;
                    case UpdateType.SecurityCenterMobile:
                        return GpackType.SecurityCenterMobile;
                    case UpdateType.Plugin:
                        return GpackType.Plugin;
                    case UpdateType.Windows:
                        return GpackType.Windows;
                    case UpdateType.Firmware:
                        return GpackType.Firmware;
                    case UpdateType.StreamvaultControlPanel:
                        return GpackType.StreamvaultControlPanel;
                    case UpdateType.CompatibilityPack:
                        return GpackType.CompatibilityPack;
                    case UpdateType.ControlPanel:
                        return GpackType.ControlPanel;
                    case UpdateType.Grapevine:
                        return GpackType.Grapevine;
                    case UpdateType.Gsu:
                        return GpackType.Gsu;
                    case UpdateType.Gus:
                        return GpackType.Gus;
                    case UpdateType.LorleTroManager:
                        return GpackType.LorleTroManager;
                    case UpdateType.Miscellaneous:
                        return GpackType.Miscellaneous;
                    case UpdateType.MobileServer:
                        return GpackType.MobileServer;
                    case UpdateType.Sam:
                        return GpackType.Sam;
                    case UpdateType.SecureTool:
                        return GpackType.SecureTool;
                    case UpdateType.SecurityCenterPatch:
                        return GpackType.SecurityCenterPatch;
                    case UpdateType.SecurityCenterServicePack:
                        return GpackType.SecurityCenterServicePack;
                    case UpdateType.SystemAvailabilityMonitorAgent:
                        return GpackType.SystemAvailabilityMonitorAgent;
                    case UpdateType.UpdateServiceFullBinaries:
                        return GpackType.UpdateServiceFullBinaries;
                    case UpdateType.UpdateServiceInstaller:
                        return GpackType.UpdateServiceInstaller;
                    case UpdateType.UpdaterService:
                        return GpackType.UpdaterService;
                    case UpdateType.WindowsUpdate:
                        return GpackType.WindowsUpdate;
                    case UpdateType.TelroTo:
                        return GpackType.TelroTo;
                    case UpdateType.LantedorClearanceSelf:
                        return GpackType.LantedorClearanceSelf;
                    case UpdateType.ProductUpdateInformation:
                        return GpackType.ProductUpdateInformation;
                    case UpdateType.ProductUpdateInformationHistory:
                        return GpackType.ProductUpdateInformationHistory;
                    case UpdateType.RecommendedFirmwares:
                        return GpackType.RecommendedFirmwares;
                    case UpdateType.SystemReporting:
                        return GpackType.SystemReporting;
                    case UpdateType.BetaProgram:
                        return GpackType.BetaProgram;
                    case UpdateType.SelectedModels:
                        return GpackType.SelectedModels;
                    case UpdateType.FullUpdate:
                        return GpackType.FullUpdate;
                    case UpdateType.LanguagePack:
                        return GpackType.LanguagePack;
                    case UpdateType.AuthenticationConfiguration:
                        return GpackType.AuthenticationConfiguration;
                    case UpdateType.Alerts:
                        return GpackType.Alerts;
                    case UpdateType.MasterConfiguration:
                        return GpackType.MasterConfiguration;
                    case UpdateType.CustomPublicApiEndPoints:
                        return GpackType.CustomPublicApiEndPoints;
                    case UpdateType.SlaveUpdates:
                        return GpackType.SlaveUpdates;
                    // The exception carries the rejected value, and passing null as the message
                    // leaves the default text in place.
                    default:
                        // Any value that is not listed throws.
                        throw new ArgumentOutOfRangeException(nameof(source), source, null);
                }
            }
        }

        /// <summary>
        /// Maps update types to item types; Plugin becomes ServerPlugin and Windows becomes
        /// MicrosoftWindows.
        /// </summary>
        private class UpdateTypeToGpackItemTypeConverter : ITypeConverter<UpdateType, GpackItemType>
        {
            /// <summary>
            /// Only thirteen update types are accepted here, each listed below. Anything else,
            /// including valid package types such as Gsu, Grapevine or FullUpdate, reaches the
            /// throwing branch. Destination and context are not used.
            /// </summary>
            public GpackItemType Convert(UpdateType source, GpackItemType destination, ResolutionContext context)
            {
                switch (source)
                {
                    case UpdateType.LorleTro:
                        return GpackItemType.LorleTro;
                    case UpdateType.LantedorSelfUpdater:
                        return GpackItemType.LantedorSelfUpdater;
                    case UpdateType.SystemAvailabilityMonitor:
                        return GpackItemType.SystemAvailabilityMonitor;
                    case UpdateType.SecurityCenterSr:
                        return GpackItemType.SecurityCenterSr;
                    case UpdateType.SecurityCenterCu:
                        return GpackItemType.SecurityCenterCu;
                    case UpdateType.SecurityCenterSdk:
                        return GpackItemType.SecurityCenterSdk;
                    case UpdateType.SecurityCenterMobile:
                        return GpackItemType.SecurityCenterMobile;
                    case UpdateType.Patroller:
                        return GpackItemType.Patroller;
                    case UpdateType.Talrorix:
                        return GpackItemType.Talrorix;
                    // This case and the Windows case are the only ones whose item-type member has
                    // a different name from the update-type member.
                    case UpdateType.Plugin:
                        return GpackItemType.ServerPlugin;
                    case UpdateType.Windows:
                        return GpackItemType.MicrosoftWindows;
                    case UpdateType.Firmware:
                        return GpackItemType.Firmware;
                    case UpdateType.StreamvaultControlPanel:
                        return GpackItemType.StreamvaultControlPanel;
                    // None has no item type, so it throws along with any value not listed.
                    case UpdateType.None:
                    // Stacking None onto default sends it down the same throw, so None is rejected
                    // here even though the package-type converter accepts it.
                    default:
                        // The same exception type is used for None and for unknown values. Callers
                        // therefore cannot tell the two cases apart from the exception type alone,
                        // only from the value it carries.
                        throw new ArgumentOutOfRangeException(nameof(source), source, null);
                }
            }
        }

        /// <summary>
        /// All maps for this profile are registered in this constructor. AutoMapper reads them when
        /// the profile is added to a mapper configuration, so a map defined outside this chain of
        /// calls is not part of the profile.
        /// </summary>
        public BusinessAutoMapperProfile()
        {
            // A null Version maps to a null string, e.g. 12.6 becomes "12.6".
            CreateMap<Version, string>().ConstructUsing((version, context) => version?.ToString());
            // Text that does not parse gives null instead of throwing: "12.6" becomes 12.6, while
            // "abc" becomes null.
            CreateMap<string, Version>().ConstructUsing((s, context) => Version.TryParse(s, out Version result) ? result : null);
            
            // Registers the map from update type to item type.
            ConfigureBusinessToCommon();
            // Registers the map from update type to package type and the peer map. The two helpers
            // cover different type pairs, so swapping this call with the one above changes no map.
            ConfigureBusinessModelMapping();
        }

        /// <summary>
        /// Only the item-type conversion is registered here. It is kept apart from the package-type
        /// conversion, which is registered in the other helper.
        /// </summary>
        private void ConfigureBusinessToCommon()
        {
            // Registers the converter, so every mapping between these two types goes through it.
            CreateMap<UpdateType, GpackItemType>().ConvertUsing<UpdateTypeToGpackItemTypeConverter>();
        }
        
        /// <summary>
        /// Adds the package-type converter and the ServerAddress to PeerConfiguration map. Those
        /// two maps share no types, so they do not depend on each other.
        /// </summary>
        private void ConfigureBusinessModelMapping()
        {
            // With ConvertUsing, AutoMapper builds the converter itself and uses it in place of
            // any member-by-member mapping. A UpdateType value that reaches this map therefore
            // either gets a listed GpackType or throws.
            CreateMap<UpdateType, GpackType>()
                .ConvertUsing<UpdateTypeToGpackTypeConverter>();
            
            // Active is left unmapped, and Identifier is filled from Address.
            CreateMap<ServerAddress, PeerConfiguration>()
                .ForMember(dst => dst.Active, opt => opt.Ignore())
                .ForMember(dst => dst.Identifier, opt => opt.MapFrom(src => src.Address));
        }
    }
}
