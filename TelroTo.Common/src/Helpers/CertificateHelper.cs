/*
 * Finds, adds and removes X.509 certificates in the personal (My) store of the current user or
 * local machine, and loads certificates from embedded resources or files. Store lookups accept a
 * thumbprint in SHA-1 form (40 hex digits) or SHA-256 form (64 hex digits), ignore case, and
 * return the first match. Each operation has a Try variant that catches any exception and returns
 * false or null instead. A null from those variants can therefore mean either not found or
 * failure.
 */
using System;
using System.IO;
using System.Reflection;
using System.Security.Cryptography.X509Certificates;
using System.Text.RegularExpressions;
using TelroTo.Common.Extensions;

namespace TelroTo.Common.Helpers
{
    public static class CertificateHelper
    {
        /// <summary>
        /// Extended key usage identifiers for TLS server authentication and TLS client
        /// authentication.
        /// </summary>
        public const string ServerAuthenticationKeyUsage = "1.3.6.1.5.5.7.3.1";
        public const string ClientAuthenticationKeyUsage = "1.3.6.1.5.5.7.3.2";
        /// <summary>
        /// These patterns are unanchored; the validators below add ^ and $, so the whole string
        /// must be hex of exactly that length.
        /// </summary>
        public const string ThumbprintSha1Regex = "[0-9a-f]{40}";
        public const string ThumbprintSha256Regex = "[0-9a-f]{64}";

        public static bool IsValidThumbprintSha1(string thumbprint)
        {
            const string regex = "^" + ThumbprintSha1Regex + "$";
            var certificatThumbprintRegex = new Regex(regex, RegexOptions.IgnoreCase | RegexOptions.Compiled);
            // A null thumbprint returns false, and the regex is built anew on every call.
            return thumbprint != null && certificatThumbprintRegex.IsMatch(thumbprint);
        }

        public static bool IsValidThumbprintSha256(string thumbprintSha256)
        {
            const string regex = "^" + ThumbprintSha256Regex + "$";
            var certificatThumbprintRegex = new Regex(regex, RegexOptions.IgnoreCase | RegexOptions.Compiled);
            return thumbprintSha256 != null && certificatThumbprintRegex.IsMatch(thumbprintSha256);
        }

        public static void AddCertificateToStore(StoreLocation location, X509Certificate2 certificate)
        {
            if (certificate == null)
            {
                throw new ArgumentNullException(nameof(certificate));
            }

            var myStore = new X509Store(StoreName.My, location);
            try
            {
                // The certificate is round-tripped through a PFX blob with an empty password. It
                // can then be reimported with flags that persist its private key in the key set
                // matching the store: user keys for CurrentUser, machine keys otherwise.
                var certPfx = certificate.Export(X509ContentType.Pfx, string.Empty);
                var keyStorageFlags = location == StoreLocation.CurrentUser ?
                    X509KeyStorageFlags.UserKeySet :
                    X509KeyStorageFlags.MachineKeySet;
                var certificateToStore = new X509Certificate2(certPfx, string.Empty, X509KeyStorageFlags.Exportable | X509KeyStorageFlags.PersistKeySet | keyStorageFlags);
                // The store is opened only after the copy is built, and the finally block closes
                // it whether Open or Add succeeded.
                myStore.Open(OpenFlags.ReadWrite);
                myStore.Add(certificateToStore);
            }
            finally
            {
                myStore.Close();
            }
        }

        public static bool TryAddCertificateToStore(StoreLocation location, X509Certificate2 certificate)
        {
            try
            {
                AddCertificateToStore(location, certificate);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public static void RemoveCertificateFromStore(StoreLocation location, string thumbprint)
        {
            if (string.IsNullOrWhiteSpace(thumbprint))
            {
                // Whitespace-only input is also reported as ArgumentNullException.
                throw new ArgumentNullException(nameof(thumbprint));
            }

            var store = new X509Store(StoreName.My, location);
            try
            {
                store.Open(OpenFlags.ReadWrite);

                var certificate = GetCertificateByThumbprint(store, thumbprint);
                if (certificate == null)
                {
                    // A missing certificate is not an error; the method returns without changing
                    // the store.
                    return;
                }

                store.Remove(certificate);
            }
            finally
            {
                store.Close();
            }
        }

        public static bool TryRemoveCertificateFromStore(StoreLocation location, string thumbprint)
        {
            try
            {
                RemoveCertificateFromStore(location, thumbprint);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public static X509Certificate2 GetCertificateFromStore(StoreLocation storeLocation, string thumbprint)
        {
            if (string.IsNullOrWhiteSpace(thumbprint))
            {
                throw new ArgumentNullException(nameof(thumbprint));
            }

            var store = new X509Store(StoreName.My, storeLocation);
            try
            {
                // Read-only access is enough for a lookup.
                store.Open(OpenFlags.ReadOnly);

                return GetCertificateByThumbprint(store, thumbprint);
            }
            finally
            {
                store.Close();
            }
        }

        private static X509Certificate2 GetCertificateByThumbprint(X509Store store, string thumbprint)
        {
            var certificates = new X509Certificate2Collection();
            if (IsValidThumbprintSha1(thumbprint))
            {
                // validOnly is false, so expired or untrusted certificates are returned too.
                certificates = store.Certificates.Find(X509FindType.FindByThumbprint, thumbprint, false);
            }
            else if (IsValidThumbprintSha256(thumbprint))
            {
                // For the SHA-256 form, each certificate's SHA-256 thumbprint is computed by the
                // GetCertificateThumbprintSha256 extension and compared ignoring case.
                var certStore = store.Certificates.GetEnumerator();
                while (certStore.MoveNext())
                {
                    var cert = certStore.Current;
                    if (cert.GetCertificateThumbprintSha256().Equals(thumbprint, StringComparison.OrdinalIgnoreCase))
                    {
                        certificates.Add(cert);
                    }
                }
            }
            // A thumbprint in neither format leaves the collection empty and yields null; when
            // several certificates match, the first is returned.
            return certificates.Count > 0 ? certificates[0] : null;
        }

        public static X509Certificate2 TryGetCertificateFromStore(StoreLocation storeLocation, string thumbprint)
        {
            try
            {
                return GetCertificateFromStore(storeLocation, thumbprint);
            }
            catch (Exception)
            {
                return null;
            }
        }

        public static X509Certificate GetCertificateFromRessources(Assembly assembly, string ressourceName)
        {
            if (assembly == null)
            {
                throw new ArgumentNullException(nameof(assembly));
            }

            if (string.IsNullOrWhiteSpace(ressourceName))
            {
                throw new ArgumentNullException(nameof(ressourceName));
            }

            using (var stream = assembly.GetManifestResourceStream(ressourceName))
            {
                if (stream == null)
                {
                    // A missing resource name yields null rather than an exception.
                    return null;
                }

                var certificateData = new byte[stream.Length];
                stream.Read(certificateData, 0, certificateData.Length);

                // The bytes are parsed as an X509Certificate2, but the method's return type is the
                // base X509Certificate.
                return new X509Certificate2(certificateData);
            }
        }

        public static X509Certificate TryGetCertificateFromRessources(Assembly assembly, string ressourceName)
        {
            try
            {
                return GetCertificateFromRessources(assembly, ressourceName);
            }
            catch (Exception)
            {
                return null;
            }
        }

        public static X509Certificate2 GetCertificateFromDisk(string filePath)
        {
            if (string.IsNullOrWhiteSpace(filePath))
            {
                throw new ArgumentNullException(nameof(filePath));
            }

            // The whole file is read and parsed; a missing file or unparsable content throws,
            // which TryGetCertificateFromDisk turns into null.
            return new X509Certificate2(File.ReadAllBytes(filePath));
        }

        public static X509Certificate2 TryGetCertificateFromDisk(string filePath)
        {
            try
            {
                return GetCertificateFromDisk(filePath);
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
