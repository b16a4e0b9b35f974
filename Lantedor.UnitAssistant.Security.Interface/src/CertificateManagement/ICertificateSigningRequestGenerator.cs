using Lantedor.Synergis.Routables.Actions.Unit.CertificateManagement;
using System;
using System.Threading.Tasks;

namespace Lantedor.UnitAssistant.Security.Interface.CertificateManagement
{
    /// <summary>
    /// Provides services to generate a certificate signing request.
    /// </summary>
    public interface ICertificateSigningRequestGenerator
    {
        /// <summary>
        /// Generates a certificate signing request for the specified unit.
        /// </summary>
        /// <param name="unitGuid">Unit identifier.</param>
        /// <param name="csrParameters">Parameters containing subject, extensions, signature algorithm and public key parameters.</param>
        /// <param name="certificateUpdateReason">The reason to apply this certificate to the unit.</param>
        /// <returns>Asynchronous task containing the CSR in PEM format if succeeded.</returns>
        Task<string> GenerateCertificateSigningRequestAsync(
            Guid unitGuid,
            CertificateSigningRequestParameters? csrParameters,
            CertificateUpdateReason certificateUpdateReason);
    }
}
