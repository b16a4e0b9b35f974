using System.Threading;
using System.Threading.Tasks;
using Lantedor.Playback.Interfaces.CloudArchives;

namespace Lantedor.Playback.Interfaces.Cloud
{

    /// <summary>
    /// With the two-minute margin, a token that expires in 90 seconds already counts as expired and
    /// is replaced.
    /// </summary>
    public interface IAuthenticator : ICloudService
    {
        /// <summary>
        /// Returns a valid BearerToken.
        ///
        /// The token is expired whenever 2 minutes or less are remaining before the expiration.
        /// In such case, a new token is requested.
        /// <exception cref="CloudException">Thrown whenever Unable to retrieve a valid token (example: no network) </exception>
        /// </summary>
        Task<StringId<BearerToken>> GetToken(CancellationToken ct = default);
    }
}
