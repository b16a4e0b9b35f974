// Stand-in for the host platform's Lantedor.Platform.Interfaces.LicensePlateManagement.Enumerations.MlpiReadAction (what is
// done to one read of a parking inventory).
namespace Lantedor.Platform.Interfaces.LicensePlateManagement.Enumerations
{
    public enum MlpiReadAction
    {
        Remove,
    }
}
