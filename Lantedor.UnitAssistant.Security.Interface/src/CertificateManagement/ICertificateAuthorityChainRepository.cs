using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Lantedor.UnitAssistant.Security.Interface.CertificateManagement
{
    /// <summary>
    /// Provides the services to get the CA certificate chain.
    /// </summary>
    public interface ICertificateAuthorityChainRepository : IDisposable
    {
        /// <summary>
        /// Occurs when the CA chain changes.
        /// </summary>
        event EventHandler<IReadOnlyCollection<string>> CertificateAuthorityChainChanged;

        /// <summary>
        /// Gets the CA chain.
        /// </summary>
        /// <remarks>
        /// The method throws <see cref="Lantedor.UnitAssistant.Security.Interface.CertificateManagement.Model.PkiException"/>
        /// </remarks>
        /// <returns>CA certificate chain in base64 format.</returns>
        Task<IReadOnlyCollection<string>> GetCaCertificateChainAsync();
    }
}
