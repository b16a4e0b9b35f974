// Stand-in for the host platform's parking location (zone and spot) of a parking facility rule (mobile licence plate inventory).
namespace Lantedor.Platform.Interfaces.LicensePlateManagement
{
    public interface IMlpiLocation
    {
    }
}
