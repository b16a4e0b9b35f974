/*
 * Four privileges with no None member, so zero means LorleTroViewNotifications.
 */
namespace TelroTo.Business.Model.SecurityCenterRest
{
    public enum PrivilegeType
    {
        LorleTroViewNotifications,
        LorleTroAccessWebPage,
        View_Plugin,
        View_SystemAdmin
    }
}
