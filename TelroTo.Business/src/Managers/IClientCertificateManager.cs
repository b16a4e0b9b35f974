using TelroTo.Business.Model;

namespace TelroTo.Business.Managers
{
    /// <summary>The pinned client certificates of enrolled slaves.</summary>
    public interface IClientCertificateManager : IPinnedCertificateManager<ClientPinnedCertificate>
    {
    }
}
