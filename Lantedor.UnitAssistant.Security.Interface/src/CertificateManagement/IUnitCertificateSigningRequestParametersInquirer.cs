using Lantedor.Synergis.Routables.Actions.Unit.CertificateManagement;
using System;
using System.Threading.Tasks;

namespace Lantedor.UnitAssistant.Security.Interface.CertificateManagement
{
    /// <summary>
    /// Provides services to inquire parameters used to generate a certificate signing request for the specified unit.
    /// </summary>
    public interface IUnitCertificateSigningRequestParametersInquirer
    {
        /// <summary>
        /// Asynchronous method that gets certificate signing request parameters.
        /// </summary>
        /// <param name="unitGuid">Unit identifier.</param>
        /// <remarks>
        /// The method throws <see cref="Lantedor.UnitAssistant.Security.Interface.CertificateManagement.Model.CertificateManagementException"/>
        /// </remarks>
        Task<CertificateSigningRequestParameters?> GetUnitCertificateSigningRequestParametersAsync(Guid unitGuid);
    }
}
