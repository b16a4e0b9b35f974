using System.Collections.Generic;
using Lantedor.Sentinel.Resources;
using Lantedor.Serialization;
using Lantedor.Synergis.Common.Config;
using Lantedor.Net.Security;
using Lantedor.Platform.Security.Trust;
using Lantedor.Diagnostics.Logging;
using Lantedor.IO;
using Lantedor.Windows.Controls;
using System.Security.Cryptography.X509Certificates;
using System.Net.Security;
using System.IO;
using System;
using System.Windows;

namespace Lantedor.Platform.Maps.Tiles
{
    /// <summary>
    /// Trust decisions for map tile servers, kept in memory for the process lifetime and persisted
    /// to disk only for trusted thumbprints; denied ones are forgotten on restart.
    /// </summary>
    public static class MapsCertificateManager
    {
        /// <summary>
        /// OBS! lock on m_trustedCertificates because these 2 HashSets are used together
        /// </summary>
        private static readonly HashSet<string> m_trustedCertificates;
        /// <summary>
        /// Holds thumbprints denied in this session so the same certificate does not prompt again;
        /// it is never written to the cache file.
        /// </summary>
        private static readonly HashSet<string> m_untrustedCertificates;
        
        private const string CacheFileName = "MapsCertificateCache.xml";
        private static ILogger m_logger;

        /// <summary>
        /// Serialized form of the cache file: a flat list of thumbprint strings, which may contain
        /// duplicates if the same thumbprint is saved more than once.
        /// </summary>
        [BackwardCompatibilityIgnore]
        public class MapsCertificatesXml : SimpleXmlSerializable
        {
            public List<string> Thumbprints { get; set; }

            // Needs the default constructor for XML serialization
            public MapsCertificatesXml()
            {
                Thumbprints = new List<string>();
            }

            /// <summary>
            /// Deserializes the certificate thumbprints from the specified xml.
            /// </summary>
            public static MapsCertificatesXml Deserialize(string xml)
            {
                return XmlHelpers.Deserialize<MapsCertificatesXml>(xml);
            }
        }

        /// <summary>
        /// Runs once on first use, so the on-disk cache is read a single time per process; later
        /// file edits are not picked up in memory.
        /// </summary>
        static MapsCertificateManager()
        {
            m_trustedCertificates = new HashSet<string>();
            m_untrustedCertificates = new HashSet<string>();
            m_logger = GlobalLogManager.GetClassLogger(typeof(MapsCertificateManager));
            LoadCertificates();
        }

        /// <summary>
        /// Used by the MapManager when the list is requested. It only returns the trusted ones from the file since they already have been saved.
        /// </summary>
        /// <returns>The list of certificates which are trusted amd saved.</returns>
        public static List<string> GetTrustedCertificates()
        {
            // Reads the file on every call rather than the in-memory set, so session-only trusts
            // that failed to save are not reported here; a missing or unreadable file yields an
            // empty list.
            var certificatesXml = GetCertificatesCache(GetCertificateFilePath()) ?? new MapsCertificatesXml();

            return certificatesXml.Thumbprints;
        }

        /// <summary>
        /// Will secure it by asking the user's permission unless the option manual is selected.
        /// Will save the certificate thumbprint if need be.
        /// </summary>
        /// <param name="cert">The certificate.</param>
        /// <param name="chain">The certificate chain.</param>
        /// <param name="policyErrors">The errors related to the certificate.</param>
        /// <returns>True if should be trusted.</returns>
        public static bool IsTrusted(X509Certificate cert, X509Chain chain, SslPolicyErrors policyErrors)
        {
            // Errors aren't always due to a bad certificate, they can also be caused by a deleted camera for example.
            // We only save the ones with certificate issues.
            if (policyErrors == SslPolicyErrors.None)
            {
                return true;
            }

            CertificateTrustPolicy trustPolicy = TlsChannelConfiguration.Default.GlobalCertificateValidationPolicy;

            // Lock on m_trustedCertificates because this is the place where we decide
            // that a dialog will be shown to the user in regards to trusting a certificate.
            // To avoid multiple dialogs being shown, we lock here.
            lock (m_trustedCertificates)
            {
                // A plain X509Certificate is wrapped so the thumbprint can be read.
                var certificate = cert as X509Certificate2 ?? new X509Certificate2(cert);

                // Check whether the thumbprint is an already listed trusted thumbprint.
                var thumbprint = certificate.Thumbprint;
                if (m_trustedCertificates.Contains(thumbprint))
                {
                    return true;
                }

                // Check whether the thumbprint is a recently denied trusted thumbprint.
                if (m_untrustedCertificates.Contains(thumbprint))
                {
                    return false;
                }

                // Otherwise, it's a thumbprint we haven't seen yet
                bool result = false;
                // Only a thumbprint not seen yet reaches the policy; once a decision is recorded,
                // later policy changes do not affect it until restart (trusted ones persist beyond
                // that).
                switch (trustPolicy)
                {
                    case CertificateTrustPolicy.TrustAllCertificates:
                        // Returns before recording anything, so under this policy nothing is
                        // cached or saved.
                        return true;
                    case CertificateTrustPolicy.AutomaticallyTrustOnChange:
                        result = true;
                        break;
                    case CertificateTrustPolicy.DoNotTrustOnChange:
                    case CertificateTrustPolicy.ManuallyTrustOnChange:
                        result = false;
                        break;
                    default:
                        // Any other policy value falls through to asking the user. The call blocks
                        // this thread on the UI dispatcher while holding the lock, so concurrent
                        // validations wait for the single prompt and then see its recorded answer.
                        string serverName = cert.Subject.Replace("CN=", string.Empty);

                        result = Application.Current.Dispatcher
                                 .InvokeAsync(() =>
                                             EmoMessageBox.Show(string.Format(TLanguage.GetString(14468), serverName),
                                                                         TLanguage.GetString(10559),
                                                                         TLanguage.GetString(12108),
                                                                         TLanguage.GetString(303),
                                                                         EmoMessageBoxImage.Question,
                                                                         EmoMessageBoxInput.YesNo)).Result
                                 .Input == EmoMessageBoxInput.First;
                        break;
                }

                // Trusted thumbprints go to memory and disk; denied ones only to memory, so the
                // user is asked again after restart.
                if (result)
                {
                    m_trustedCertificates.Add(thumbprint);
                    SaveTrustedCertificate(thumbprint);
                }
                else
                {
                    m_untrustedCertificates.Add(thumbprint);
                }
                return result;
            }
        }

        /// <summary>
        /// Saves the thumbprint in the file as a trusted certificate.
        /// </summary>
        /// <param name="thumbprint">The thumbprint</param>
        public static void SaveTrustedCertificate(string thumbprint)
        {
            // Invalid thumbprints are logged and dropped here, but the caller has already added
            // them to the in-memory trusted set.
            if (!TlsUtil.IsValidSha1Thumbprint(thumbprint))
            {
                m_logger.TraceWarning("Could not save certificate, because the thumbprint is invalid: " + thumbprint);
                return;
            }

            var filename = GetCertificateFilePath();
            // Read-modify-write of the whole file; an unreadable existing file is treated as empty
            // and gets overwritten with just this thumbprint.
            var mapsCertificates = GetCertificatesCache(filename) ?? new MapsCertificatesXml();
            try
            {
                mapsCertificates.Thumbprints.Add(thumbprint);
                // Atomic write so a crash mid-save does not leave a truncated cache that later
                // fails to deserialize.
                AtomicFile.WriteAllText(filename, XmlHelpers.Serialize(mapsCertificates));
            }
            catch (Exception exception)
            {
                m_logger.TraceWarning(exception, "Unable to update maps certificate cache");
            }
        }


        /// <summary>
        /// Returns the maps certificate's cache file path.
        /// </summary>
        /// <returns>The cache file path.</returns>
        private static string GetCertificateFilePath()
        {
            return Path.Combine(Define.Product.LocalApplicationData, CacheFileName);
        }

        /// <summary>
        /// Deserializes the previously serialized certificates.
        /// </summary>
        /// <returns>Deserialized maps certificates cache.</returns>
        private static MapsCertificatesXml GetCertificatesCache(string certFile)
        {
            MapsCertificatesXml certificates = null;
            // Missing file and deserialization failure both return null; callers substitute an
            // empty list.
            if (AtomicFile.Exists(certFile))
            {
                try
                {
                    certificates = MapsCertificatesXml.Deserialize(AtomicFile.ReadAllText(certFile));
                }
                catch (Exception ex)
                {
                    m_logger.TraceWarning(ex, "Unable to load maps certificate cache");
                }
            }
            return certificates;
        }

        private static void LoadCertificates()
        {
            // Clearing first makes a reload replace rather than merge; duplicates in the file
            // collapse in the set.
            m_trustedCertificates.Clear();

            foreach (var cert in GetTrustedCertificates())
                m_trustedCertificates.Add(cert);
        }
    }
}
