// Stand-in for the host platform's request for the settings of the Directory failover role.
namespace Lantedor.Platform.Interfaces.Role.DirectoryFailover
{
    public class GetFailoverConfigSettingsRequest
    {
    }
}
