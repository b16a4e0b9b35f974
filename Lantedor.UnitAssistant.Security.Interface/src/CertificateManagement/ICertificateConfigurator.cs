using Lantedor.Synergis.Routables.Actions.Unit.CertificateManagement;
using System;
using System.Security.Cryptography.X509Certificates;
using System.Threading.Tasks;

namespace Lantedor.UnitAssistant.Security.Interface.CertificateManagement
{
    /// <summary>
    /// Provides services to apply certificates.
    /// </summary>
    public interface ICertificateConfigurator
    {
        /// <summary>
        /// Applies a certificate to the specified unit.
        /// </summary>
        /// <param name="unitGuid">Unit identifier.</param>
        /// <param name="certificate">The certificate to apply to the unit.</param>
        /// <param name="certificateUpdateReason">The reason to apply this certificate to the unit.</param>
        /// <remarks>
        /// The method throws <see cref="Lantedor.UnitAssistant.Security.Interface.CertificateManagement.Model.CertificateManagementException"/>
        /// </remarks>
        Task ApplyCertificateAsync(Guid unitGuid, X509Certificate2 certificate, CertificateUpdateReason certificateUpdateReason);
    }
}
