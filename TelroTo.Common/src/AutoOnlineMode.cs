/*
 * Disabled, Check and Download, fixed at 0, 1 and 2; Disabled is the default.
 */
namespace TelroTo.Common
{
    public enum AutoOnlineMode
    {
        Disabled = 0,
        Check = 1,
        Download = 2
    }
}
