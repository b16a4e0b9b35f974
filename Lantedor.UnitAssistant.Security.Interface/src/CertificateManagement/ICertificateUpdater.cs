using Lantedor.Synergis.Routables.Actions.Unit.CertificateManagement;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Lantedor.UnitAssistant.Security.Interface.CertificateManagement
{
    /// <summary>
    /// Defines services to update certificates.
    /// </summary>
    public interface ICertificateUpdater
    {
        /// <summary>
        /// Generates a certificate for the specified unit and apply it if the current one expires within the renewal period.
        /// </summary>
        /// <param name="unitGuid">Unit identifier.</param>
        /// <param name="csrParameters">Parameters containing subject, extensions, signature algorithm and public key parameters.</param>
        /// <param name="reason">The reason to generate and apply the certificate to the unit.</param>
        /// <param name="certificateRenewalPeriod">The certificate renewal period.</param>
        /// <param name="parametersSource">The source for the certificate signing request parameters.</param>
        /// <returns>Asynchronous task.</returns>
        Task UpdateExpiringCertificateAsync(
            Guid unitGuid,
            CertificateSigningRequestParameters? csrParameters,
            CertificateUpdateReason reason,
            TimeSpan certificateRenewalPeriod,
            CertificateUpdateParametersSource parametersSource);

        /// <summary>
        /// Generates a certificate for the specified unit and apply it.
        /// </summary>
        /// <param name="unitGuid">Unit identifier.</param>
        /// <param name="csrParameters">Parameters containing subject, extensions, signature algorithm and public key parameters.</param>
        /// <param name="reason">The reason to generate and apply the certificate to the unit.</param>
        /// <param name="parametersSource">The source for the certificate signing request parameters.</param>
        /// <returns>Asynchronous task.</returns>
        Task UpdateCertificateAsync(
            Guid unitGuid,
            CertificateSigningRequestParameters? csrParameters,
            CertificateUpdateReason reason,
            CertificateUpdateParametersSource parametersSource);

        /// <summary>
        /// Generates certificates for the specified units and apply them.
        /// </summary>
        /// <param name="unitGuids">Unit identifiers.</param>
        /// <param name="csrParameters">Parameters containing subject, extensions, signature algorithm and public key parameters.</param>
        /// <param name="reason">The reason to generate and apply certificates to the units.</param>
        /// <param name="parametersSource">The source for the certificate signing request parameters.</param>
        /// <returns>Asynchronous task.</returns>
        Task UpdateCertificatesAsync(
            IReadOnlyCollection<Guid> unitGuids,
            CertificateSigningRequestParameters? csrParameters,
            CertificateUpdateReason reason,
            CertificateUpdateParametersSource parametersSource);
    }
}
