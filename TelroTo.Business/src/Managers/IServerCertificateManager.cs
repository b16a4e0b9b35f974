/*
 * Extends IPinnedCertificateManager for ServerPinnedCertificate with a lookup by endpoint string.
 */
using TelroTo.Business.Model;

namespace TelroTo.Business.Managers
{
    public interface IServerCertificateManager : IPinnedCertificateManager<ServerPinnedCertificate>
    {
        ServerPinnedCertificate GetSingleByEndpoint(string endpoint);
    }
}
