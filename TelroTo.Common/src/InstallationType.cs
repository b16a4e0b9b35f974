/*
 * Installation kinds numbered 0 to 5; All is 0, so it is the default.
 */
namespace TelroTo.Common
{
    public enum InstallationType
    {
        All = 0,
        Client = 1,
        ConfigTool = 2,
        SecurityDesk = 3,
        Server = 4,
        ExpansionServer = 5
    }
}
