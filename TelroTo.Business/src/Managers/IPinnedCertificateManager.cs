using TelroTo.Business.Model;

namespace TelroTo.Business.Managers
{
    /// <summary>Pinned certificates by endpoint or GUS id, each kept as a .pin.xml file and its certificate file.</summary>
    public interface IPinnedCertificateManager<TPinnedCertificate> : IEntityManager<string, TPinnedCertificate>
        where TPinnedCertificate : PinnedCertificate
    {
    }
}
