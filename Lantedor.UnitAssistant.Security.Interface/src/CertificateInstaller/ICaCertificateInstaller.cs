using System.Collections.Generic;

namespace Lantedor.UnitAssistant.Security.Interface.CertificateInstaller
{
    /// <summary>
    /// Provides services to install Certificate Authority (CA) certificates on the local machine.
    /// </summary>
    public interface ICaCertificateInstaller
    {
        /// <summary>
        /// Installs CA certificates.
        /// </summary>
        /// <param name="b64Certificates">List of certificates in Base64 format.</param>
        void InstallCertificates(IEnumerable<string> b64Certificates);
    }
}
