/*
 * Error message categories numbered explicitly 0 to 13; since the numbers are fixed, a new member
 * needs a fresh value.
 */
namespace TelroTo.Common
{
    public enum ErrorMessageType
    {
        LocalMachine = 0,
        BackgroundCheck = 1,
        PeerConfiguration = 2,
        Logs = 3,
        DownloadPath = 4,
        GusPassword = 5,
        ServerAdminPassword = 6,
        SecurityCenterRest = 7,
        SecurityCenterDirectory = 8,
        Status = 9,
        Workstation = 10,
        ServerAdminPort = 11,
        GusServiceUser = 12,
        MasterConnectionString = 13
    }
}
