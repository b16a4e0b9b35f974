// Stand-in for the host platform's named text resources (read through TLanguage, which gives the token's name here).
namespace Lantedor.Sentinel.Resources
{
    public enum TokenId
    {
        CamWarning_old_file_found,
        CamWarning_parameters_used,
        CamWarning_affected_cams_by_agent,
        CamWarning_deleted_file_found,
        CamWarning_unsent_file_to_be_deleted,
        CamWarning_affected_agents,
        CamWarning_deleted_file_found_disk_full,
        CamWarning_affected_agents_disk_full,
        SMC_InterfaceModules_AllMRIPFAddressMustBeUnique,
        SMC_InterfaceModules_Cannot50AndPIMxon485Bus,
        SMC_InterfaceModules_CannotAdd8PIMxOnSamePort,
        SMC_InterfaceModules_CannotHaveMoreThan2MSACS,
        SMC_InterfaceModules_CannotOverlapOnSamePort,
        SMC_InterfaceModules_CannotUseSameChannelID,
        SMC_InterfaceModules_DownstreamDoorsCannotBeSame,
        SMC_InterfaceModules_MSACSAddressWrongOrderOnThisChannel,
        SMC_InterfaceModules_NotSameAddressOnSamePort,
        SMC_InterfaceModules_RouterAddressNotSame,
        Common_OK,
        Common_NA,
    }
}
