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

        public static class Common
        {
            public static readonly TokenId OK = TokenId.Common_OK;
            public static readonly TokenId NA = TokenId.Common_NA;
        }
    }
}
