using System;
using System.Threading.Tasks;

namespace Lantedor.UnitAssistant.Security.Interface.CertificateManagement
{
    /// <summary>
    /// Defines services to get the certificate management capabilities of a unit.
    /// </summary>
    public interface ICertificateManagementCapabilitiesInquirer
    {
        /// <summary>
        /// Asynchronous method that checks whether certificate management is supported for a given unit.
        /// </summary>
        /// <param name="unitGuid">Unit identifier.</param>
        /// <returns>Returns true if certificate management is supported for the unit. Otherwise, false.</returns>
        Task<bool> IsCertificateManagementSupportedAsync(Guid unitGuid);
    }
}
