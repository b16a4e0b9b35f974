using Lantedor.DeviceIntegration.Logging;
using System;
using System.Security.Cryptography.X509Certificates;

namespace Lantedor.UnitAssistant.Security.Interface.CertificateInstaller
{
    /// <summary>
    /// Manages certificate operations on a certificate store.
    /// </summary>
    internal sealed class CertificateStore : ICertificateStore, IDisposable
    {
        private readonly X509Store m_certificateStore;
        private readonly ILogger m_logger;

        /// <summary>
        /// Initializes a new instance of the <see cref="CertificateStore"/> class.
        /// </summary>
        public CertificateStore(StoreName name, StoreLocation location)
        {
            // The store is only constructed here. Each operation opens it and closes it again, so
            // it is never left open between calls.
            m_certificateStore = new X509Store(name, location);
            m_logger = LoggerFactory.CreateInstanceLogger(this);
        }

        /// <summary>
        /// Releases resources used by the <see cref="CertificateStore"/>.
        /// </summary>
        public void Dispose()
        {
            // The logger is created per instance, so it is released together with the store.
            m_certificateStore.Dispose();
            m_logger.Dispose();
        }

        /// <summary>
        /// Adds a certificate to the certificate store.
        /// </summary>
        /// <param name="certificate">The certificate to add.</param>
        public void AddCertificate(X509Certificate2 certificate)
        {
            ExecuteStoreOperation(OpenFlags.ReadWrite, () => m_certificateStore.Add(certificate));
        }

        /// <summary>
        /// Checks if the certificate is present in the certificate store. 
        /// </summary>
        /// <param name="certificate">The certificate to check.</param>
        /// <returns>True if the certificate is in the store, false otherwise.</returns>
        public bool CertificateExists(X509Certificate2 certificate)
        {
            // With validOnly false, expired or untrusted copies still count as present. Matching
            // is by thumbprint only.
            return ExecuteStoreOperation(
                OpenFlags.ReadOnly,
                () => m_certificateStore.Certificates.Find(X509FindType.FindByThumbprint, certificate.Thumbprint, false).Count > 0);
        }

        private T ExecuteStoreOperation<T>(OpenFlags openFlags, Func<T> operation)
        {
            // Open sits outside the try, so a failure to open, such as denied write access,
            // propagates unwrapped and Close is not called.
            m_certificateStore.Open(openFlags);

            try
            {
                return operation();
            }
            catch (Exception ex)
            {
                // Any failure inside the operation reaches callers as CertificateStoreException,
                // with the original exception as inner.
                throw new CertificateStoreException("Certificate store operation failed.", ex);
            }
            finally
            {
                m_certificateStore.Close();
            }
        }

        /// <summary>
        /// This is the same open, wrap and close sequence as above, for operations without a
        /// result, such as Add.
        /// </summary>
        private void ExecuteStoreOperation(OpenFlags openFlags, Action operation)
        {
            m_certificateStore.Open(openFlags);

            try
            {
                operation();
            }
            catch (Exception ex)
            {
                throw new CertificateStoreException("Certificate store operation failed.", ex);
            }
            finally
            {
                m_certificateStore.Close();
            }
        }
    }
}
