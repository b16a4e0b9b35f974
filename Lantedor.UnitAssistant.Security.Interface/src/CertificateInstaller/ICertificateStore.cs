using System;
using System.Security.Cryptography.X509Certificates;

namespace Lantedor.UnitAssistant.Security.Interface.CertificateInstaller
{
    /// <summary>
    /// Provides services to manage certificates on a certificate store.
    /// </summary>
    internal interface ICertificateStore : IDisposable
    {
        /// <summary>
        /// Adds a certificate to the certificate store.
        /// </summary>
        /// <param name="certificate">The certificate to add.</param>
        void AddCertificate(X509Certificate2 certificate);

        /// <summary>
        /// Checks if the certificate is present in the certificate store.
        /// </summary>
        /// <param name="certificate">The certificate to check.</param>
        /// <returns>True if the certificate is in the store, false otherwise.</returns>
        bool CertificateExists(X509Certificate2 certificate);
    }
}
