/*
 * Roles without explicit values, so None is 0 and ApiSlave 7; reordering renumbers them.
 */
namespace TelroTo.Common.Authentication
{
    public enum RoleType
    {
        None,
        Administrator,
        WebUser,
        ApiUser,
        SecurityCenterInstaller,
        SecurityCenterCompact,
        SecurityCenterNotifications,
        ApiSlave
    }
}
