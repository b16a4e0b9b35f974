// Stand-in for the host platform's answer of the Directory failover role with its settings.
namespace Lantedor.Platform.Interfaces.Role.DirectoryFailover
{
    public class GetFailoverConfigSettingsResponse
    {
        /// <summary>The address of the maker's web activation service, as the role is configured.</summary>
        public string WebActivationUrl { get; set; }
    }
}
