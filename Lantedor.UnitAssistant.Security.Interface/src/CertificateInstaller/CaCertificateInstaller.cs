using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography.X509Certificates;

namespace Lantedor.UnitAssistant.Security.Interface.CertificateInstaller
{
    /// <summary>
    /// Installs Certificate Authority (CA) certificates on the local machine.
    /// </summary>
    public sealed class CaCertificateInstaller : ICaCertificateInstaller, IDisposable
    {
        private readonly ICertificateStore m_rootCertificateStore;
        private readonly ICertificateStore m_intermediateCertificateStore;

        /// <summary>
        /// Initializes a new instance of the <see cref="CaCertificateInstaller"/> class.
        /// </summary>
        public CaCertificateInstaller()
        {
            // Both stores are per machine, not per user. Writing to them affects every account on
            // the computer.
            m_rootCertificateStore = new CertificateStore(StoreName.Root, StoreLocation.LocalMachine);
            m_intermediateCertificateStore = new CertificateStore(StoreName.CertificateAuthority, StoreLocation.LocalMachine);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CaCertificateInstaller"/> class for testing purposes.
        /// </summary>
        /// <param name="rootCertificateStore">The root certificate store.</param>
        /// <param name="intermediateCertificateStore">The intermediate certificate store.</param>
        internal CaCertificateInstaller(ICertificateStore rootCertificateStore, ICertificateStore intermediateCertificateStore)
        {
            // This instance takes ownership of the given stores: Dispose disposes them.
            m_rootCertificateStore = rootCertificateStore;
            m_intermediateCertificateStore = intermediateCertificateStore;
        }

        /// <summary>
        /// Disposes the resources used by the <see cref="CaCertificateInstaller"/>.
        /// </summary>
        public void Dispose()
        {
            m_rootCertificateStore?.Dispose();
            m_intermediateCertificateStore?.Dispose();
        }

        /// <summary>
        /// Installs CA certificates in the certificate stores.
        /// </summary>
        /// <param name="b64Certificates">List of certificates in Base64 format.</param>
        public void InstallCertificates(IEnumerable<string> b64Certificates)
        {
            // Every entry is decoded before any store is touched, so bad Base64 throws
            // FormatException with nothing installed. A null collection throws as well.
            var certificates = b64Certificates.Select(e => new X509Certificate2(Convert.FromBase64String(e))).ToList();

            // A certificate whose issuer equals its subject is treated as self-signed and goes to
            // Root. Roots are installed before intermediates.
            var rootCertificates = certificates.Where(cert => cert.Issuer == cert.Subject).ToList();
            InstallCertificates(m_rootCertificateStore, rootCertificates);

            // Except also drops duplicates and anything equal to a root under X509Certificate
            // equality, which compares issuer and serial number.
            var intermediateCertificates = certificates.Except(rootCertificates).ToList();
            InstallCertificates(m_intermediateCertificateStore, intermediateCertificates);
        }

        private void InstallCertificates(ICertificateStore certificateStore, IEnumerable<X509Certificate2> certificates)
        {
            foreach (var certificate in certificates)
            {
                // Skipping certificates already present by thumbprint makes repeated installs
                // harmless. Each check and each add opens and closes the store separately.
                if (!certificateStore.CertificateExists(certificate))
                {
                    certificateStore.AddCertificate(certificate);
                }
            }
        }
    }
}
