using System.Threading;
using System.Threading.Tasks;

namespace Lantedor.Playback.Interfaces.Cloud
{
    /// <summary>
    /// Maps an apiId to a full URL string. Failures surface as CloudException.
    /// </summary>
    public interface IApiDiscoveryResolver : ICloudService
    {
        /// <summary>
        /// Tries to resolve a full API path (e.g., https://streaminfos/{uuid}/streaminfo) based on a partial route
        /// </summary>
        /// <exception cref="CloudException"></exception>
        Task<string> DiscoverApiFullPath(string apiId, CancellationToken ct = default);
    }
}
