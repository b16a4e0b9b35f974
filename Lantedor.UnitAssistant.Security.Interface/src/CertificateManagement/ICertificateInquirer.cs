using System;
using System.Security.Cryptography.X509Certificates;
using System.Threading.Tasks;

namespace Lantedor.UnitAssistant.Security.Interface.CertificateManagement
{
    /// <summary>
    /// Provides services to get the certificate used by TLS sessions established with the unit.
    /// </summary>
    public interface ICertificateInquirer
    {
        /// <summary>
        /// Asynchronous method that gets the certificate of the specified unit.
        /// </summary>
        /// <param name="unitGuid">Unit identifier.</param>
        /// <remarks>
        /// The method throws <see cref="Lantedor.UnitAssistant.Security.Interface.CertificateManagement.Model.CertificateManagementException"/>
        /// </remarks>
        Task<X509Certificate2> GetCertificateAsync(Guid unitGuid);
    }
}
