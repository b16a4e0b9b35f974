// Stand-in for the host platform's text token table (TID): each member names a token, which TLanguage gives back by name.
namespace Lantedor.Sentinel.Resources
{
    public static class TID
    {
        public static readonly TokenId SMC_InterfaceModules_AllMRIPFAddressMustBeUnique = TokenId.SMC_InterfaceModules_AllMRIPFAddressMustBeUnique;
        public static readonly TokenId SMC_InterfaceModules_Cannot50AndPIMxon485Bus = TokenId.SMC_InterfaceModules_Cannot50AndPIMxon485Bus;
        public static readonly TokenId SMC_InterfaceModules_CannotAdd8PIMxOnSamePort = TokenId.SMC_InterfaceModules_CannotAdd8PIMxOnSamePort;
        public static readonly TokenId SMC_InterfaceModules_CannotHaveMoreThan2MSACS = TokenId.SMC_InterfaceModules_CannotHaveMoreThan2MSACS;
        public static readonly TokenId SMC_InterfaceModules_CannotOverlapOnSamePort = TokenId.SMC_InterfaceModules_CannotOverlapOnSamePort;
        public static readonly TokenId SMC_InterfaceModules_CannotUseSameChannelID = TokenId.SMC_InterfaceModules_CannotUseSameChannelID;
        public static readonly TokenId SMC_InterfaceModules_DownstreamDoorsCannotBeSame = TokenId.SMC_InterfaceModules_DownstreamDoorsCannotBeSame;
        public static readonly TokenId SMC_InterfaceModules_MSACSAddressWrongOrderOnThisChannel = TokenId.SMC_InterfaceModules_MSACSAddressWrongOrderOnThisChannel;
        public static readonly TokenId SMC_InterfaceModules_NotSameAddressOnSamePort = TokenId.SMC_InterfaceModules_NotSameAddressOnSamePort;
        public static readonly TokenId SMC_InterfaceModules_RouterAddressNotSame = TokenId.SMC_InterfaceModules_RouterAddressNotSame;

        public static readonly TokenId HID_VertX_Err_Antipassback_AmbiguousInArea = TokenId.HID_VertX_Err_Antipassback_AmbiguousInArea;
        public static readonly TokenId HID_VertX_Err_Antipassback_AmbiguousOutArea = TokenId.HID_VertX_Err_Antipassback_AmbiguousOutArea;
        public static readonly TokenId HID_VertX_Err_Antipassback_AreaIDOurOfRange = TokenId.HID_VertX_Err_Antipassback_AreaIDOurOfRange;
        public static readonly TokenId HID_VertX_Err_Antipassback_FewerOrManyAccessPoints = TokenId.HID_VertX_Err_Antipassback_FewerOrManyAccessPoints;

        public static class Common
        {
            public static readonly TokenId OK = TokenId.Common_OK;
            public static readonly TokenId NA = TokenId.Common_NA;
        }
        public static readonly TokenId ModeOff = TokenId.ModeOff;
        public static readonly TokenId ModeOn = TokenId.ModeOn;
        public static readonly TokenId NoMaintenanceReason = TokenId.NoMaintenanceReason;
        public static readonly TokenId MaintenanceModeMessagePart1 = TokenId.MaintenanceModeMessagePart1;
        public static readonly TokenId VideoUnit = TokenId.VideoUnit;
        public static readonly TokenId NameLabel = TokenId.NameLabel;
        public static readonly TokenId CancelButton = TokenId.CancelButton;
        public static readonly TokenId ContextMenu_OpenInTileForm = TokenId.ContextMenu_OpenInTileForm;
        public static readonly TokenId ContextMenu_Sorting = TokenId.ContextMenu_Sorting;
        public static readonly TokenId ContextMenu_ByName = TokenId.ContextMenu_ByName;
        public static readonly TokenId ContextMenu_ByType = TokenId.ContextMenu_ByType;
        public static readonly TokenId ContextMenu_ShowOfflineEntities = TokenId.ContextMenu_ShowOfflineEntities;
        public static readonly TokenId ContextMenu_Reload = TokenId.ContextMenu_Reload;
        public static readonly TokenId AdvancedMenu_ConfigurationDummyTooltip = TokenId.AdvancedMenu_ConfigurationDummyTooltip;
        public static readonly TokenId RecommendedFirmwareLabelNone = TokenId.RecommendedFirmwareLabelNone;
        public static readonly TokenId MassConfigurationSelectedRowsLabel = TokenId.MassConfigurationSelectedRowsLabel;
    }
}
