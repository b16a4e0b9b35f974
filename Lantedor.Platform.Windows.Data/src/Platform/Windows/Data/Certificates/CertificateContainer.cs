using Lantedor.Sentinel.Resources;
using Lantedor.Windows.Controls;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Windows;

namespace Lantedor.Platform.Windows.Data.Certificates
{
    /// <summary>
    /// Class that performs certificate related actions.
    /// </summary>
    public class CertificateContainer
    {
        #region Private Members

        /// <summary>
        /// A process-wide cache keyed by the certificate string. It only grows, and access is
        /// serialised by locking the list itself.
        /// </summary>
        private static List<CertificateItem> m_cachedCertificateItems = new List<CertificateItem>();

        #endregion

        #region Public Methods

        /// <summary>
        /// Build the certificate item.
        /// </summary>
        public static CertificateItem BuildCertificateItem(string certStr)
        {
            lock (m_cachedCertificateItems)
            {
                // The lookup is a linear scan comparing exact strings.
                var cachedCertificateItem = m_cachedCertificateItems.FirstOrDefault(x => x.CertificateString == certStr);

                if (cachedCertificateItem == null)
                {
                    // The string's UTF-8 bytes are handed to X509Certificate2, which accepts PEM
                    // or Base64 text. A parse failure throws and nothing is cached.
                    var cert = new X509Certificate2(Encoding.UTF8.GetBytes(certStr));
                    cachedCertificateItem = BuildCertificateItem(cert);
                    m_cachedCertificateItems.Add(cachedCertificateItem);
                }

                return cachedCertificateItem;
            }
        }

        /// <summary>
        /// Build the certificate item.
        /// </summary>
        public static CertificateItem BuildCertificateItem(X509Certificate2 cert)
        {
            return BuildCertificateItem(cert, string.Empty);
        }

        /// <summary>
        /// Build the certificate item.
        /// </summary>
        public static CertificateItem BuildCertificateItem(X509Certificate2 cert, string storeName)
        {
            // CertificateString is Base64 of the DER bytes. That makes it usable with the string
            // overload above.
            string certificateString = Convert.ToBase64String(cert.RawData);

            // IssuedBy gets the issuer's simple name (true) and IssuedTo gets the subject's simple
            // name (false), matching the constructor's parameter order.
            var certificateItem = new CertificateItem(
                cert.GetNameInfo(X509NameType.SimpleName, true),
                cert.GetNameInfo(X509NameType.SimpleName, false),
                cert.NotBefore,
                cert.NotAfter,
                cert.SerialNumber, certificateString, cert.Thumbprint, storeName);

            return certificateItem;
        }

        /// <summary>
        /// Get the certificate form a .cer file.
        /// </summary>
        public static CertificateItem GetCertificateFromFile(string fileName, System.Security.SecureString password = null)
        {
            Exception x509Exception = null;
            X509Certificate2 cert = null;
            try
            {
                // First try the file as a plain certificate file.
                X509Certificate x509 = X509Certificate.CreateFromCertFile(fileName);
                cert = new X509Certificate2(x509);
            }
            catch (System.Security.Cryptography.CryptographicException x509ex)
            {
                if (password == null)
                    throw; // Not a certificate, re-throw.

                x509Exception = x509ex;
            }

            // We got an exception earlier and a password was provided.
            // Treat this as a P12 file.

            if (x509Exception != null)
            {
                // Second try, as a password-protected PKCS#12 file. A wrong password throws from
                // here.
                cert = new X509Certificate2(fileName, password);

                // In order not to pass the private key around insecurely.
                // Dispose of it now that we have our certificate.
                cert.PrivateKey = null;
            }

            return BuildCertificateItem(cert);
        }

        /// <summary>
        /// Load X509 certificates.
        /// Certificates in .der format are supported.
        /// </summary>
        /// <param name="certificateStrings">Certificates to load</param>
        /// <returns>List of certificate loaded</returns>
        public static List<CertificateItem> LoadCertificates(IEnumerable<string> certificateStrings)
        {
            // Every string goes through the shared cache, so all of them must parse or the whole
            // call throws.
            var certificateItems = certificateStrings.Select(BuildCertificateItem).ToList();

            var filteredItems = new List<CertificateItem>();
            foreach (var cert in certificateItems)
            {
                // Duplicates are found by subject, issuer and serial number, and the first
                // occurrence wins. Each kept item is a copy, so the cached instances are never
                // handed out.
                if (!filteredItems.Any(x => x.IssuedTo == cert.IssuedTo && x.IssuedBy == cert.IssuedBy && x.SerialNumber == cert.SerialNumber))
                {
                    filteredItems.Add(new CertificateItem(cert));
                }
            }

            return filteredItems;
        }

        /// <summary>
        /// Shows details about the given certificate.
        /// </summary>
        public static void ShowCertificateDetails(CertificateItem certificateItem, Window window)
        {
            // Expects a CertificateString in the form BuildCertificateItem produces.
            var cert = new X509Certificate2(Encoding.UTF8.GetBytes(certificateItem.CertificateString));
            ShowCertificateDetails(cert, window);
        }

        /// <summary>
        /// Shows details about the given certificate.
        /// </summary>
        public static void ShowCertificateDetails(X509Certificate2 certificate, Window window)
        {
            try
            {
                CertificateDetailsDisplay.Show(certificate, window);
            }
            catch (Exception ex)
            {
                // Display failures are reported to the user instead of propagating.
                EmoMessageBox.Show(TLanguage.GetString(1307), ex.Message, TLanguage.GetString(19), EmoMessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Shows details about the given certificate from a file.
        /// </summary>
        public static void ShowCertificateDetails(string filePath, Window window, System.Security.SecureString password = null)
        {
            ShowCertificateDetails(GetCertificateFromFile(filePath, password), window);
        }

        #endregion

    }
}
