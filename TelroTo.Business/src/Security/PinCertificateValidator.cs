/*
 * Validates TLS server certificates by trust on first use. When no pinned certificate exists, a
 * certificate is accepted if its chain is either fully trusted or fails only on an untrusted root,
 * and it is then handed to PinCertificateDelegate to be pinned. Later connections are accepted
 * only when the pinned entry is active and its SHA-256 thumbprint matches the presented
 * certificate. Both delegates are set by the owner. If GetPinnedCertificateDelegate is unset, no
 * pin is ever found and every connection takes the first-use path.
 */
using System;
using System.Linq;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using TelroTo.Business.Model;
using TelroTo.Common.Extensions;
using TelroTo.Common.Logging;
using TelroTo.OnlineServiceProxy.Security;

namespace TelroTo.Business.Security
{
    public class PinCertificateValidator : ICertificateValidator
    {
        private readonly ILoggerHelper _logger;

        /// <summary>
        /// Supplies the current pin. Returning null means nothing is pinned yet, and throwing makes
        /// Validate refuse the connection.
        /// </summary>
        public Func<PinnedCertificate> GetPinnedCertificateDelegate { get; set; }

        /// <summary>
        /// Stores the given certificate as the new pin; neither its result nor its failures change
        /// the validation outcome.
        /// </summary>
        public Func<X509Certificate, PinnedCertificate> PinCertificateDelegate { get; set; }

        public PinCertificateValidator(ILogHelperFactory logHelperFactory)
        {
            _logger = logHelperFactory.CreateLoggerHelper("PinCertificateValidator");
        }

        public bool Validate(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors)
        {
            PinnedCertificate pinnedCertificate;
            try
            {
                pinnedCertificate = GetPinnedCertificate();
            }
            catch (Exception)
            {
                // The pinned certificate could not be read ==> disallow the connection
                return false;
            }

            // There is no pinned certificate ==> pin the callback certificate once its chain has been validated
            if (pinnedCertificate == null)
            {
                if (certificate == null || chain == null)
                    return false;

                // Either policy is enough: a clean chain with no SSL errors, or a chain whose only
                // problem is an untrusted root.
                if (!ValidateTrustedCertificatePolicies(sslPolicyErrors, chain) && !ValidateSelfSignCertificatePolicies(sslPolicyErrors, chain))
                    return false;

                // The connection is accepted even if pinning fails, because PinCertificate returns
                // null on error and its result is ignored.
                PinCertificate(certificate);
                return true;
            }

            return ValidatePinnedCertificate(pinnedCertificate, certificate);
        }

        private bool ValidateTrustedCertificatePolicies(SslPolicyErrors sslPolicyErrors, X509Chain chain)
        {
            // Any SSL policy error at all, including a name mismatch, fails this policy.
            if (sslPolicyErrors != SslPolicyErrors.None) return false;

            string[] status = chain.ChainStatus.Where(statusFlags => statusFlags.Status != X509ChainStatusFlags.NoError)
                                                .Select(err => err.ToString()).ToArray();
            return !status.Any();
        }

        private bool ValidateSelfSignCertificatePolicies(SslPolicyErrors sslPolicyErrors, X509Chain chain)
        {
            var ignoreErrorMask = SslPolicyErrors.RemoteCertificateNameMismatch | SslPolicyErrors.RemoteCertificateChainErrors;
            // Keeps only the error bits outside the mask. Example: RemoteCertificateChainErrors
            // alone masks to itself, the XOR gives zero and the check passes. Adding
            // RemoteCertificateNotAvailable leaves that bit set, so the check fails.
            if ((sslPolicyErrors ^ (sslPolicyErrors & ignoreErrorMask)) > 0) return false;

            // Every chain status other than UntrustedRoot counts as a failure, and all such
            // statuses are logged together.
            string[] status = chain.ChainStatus.Where(statusFlags => statusFlags.Status != X509ChainStatusFlags.UntrustedRoot)
                                               .Select(err => err.ToString()).ToArray();
            if (status.Any())
            {
                _logger.TraceWarning("Certificate error: the validation chain contains errors: " + string.Join(",", status));
                return false;
            }

            return true;
        }

        private bool ValidatePinnedCertificate(PinnedCertificate pinnedCertificate, X509Certificate certificate)
        {
            // Once a pin exists, the chain and SSL policy errors are ignored; only the Active flag
            // and a case-insensitive thumbprint match decide.
            if (pinnedCertificate == null) return false;

            // the pinned certificate has been revoked ==> disallow the connection
            if (!pinnedCertificate.Active) return false;

            // Make sure the callback certificate is same as the pinned one
            if (!certificate.GetCertificateThumbprintSha256().Equals(pinnedCertificate.ThumbprintSha256, StringComparison.InvariantCultureIgnoreCase))
                return false;

            return true;
        }

        private PinnedCertificate GetPinnedCertificate()
        {
            try
            {
                return GetPinnedCertificateDelegate?.Invoke();
            }
            catch (Exception e)
            {
                _logger.TraceWarning(e, "Unable to retreive pinned certificate");
                // Rethrown so that Validate can tell a read failure, which refuses the connection,
                // from a missing pin, which allows pinning.
                throw;
            }
        }

        private PinnedCertificate PinCertificate(X509Certificate certificate)
        {
            try
            {
                return PinCertificateDelegate?.Invoke(certificate);
            }
            catch (Exception e)
            {
                _logger.TraceWarning(e, "Unable to retreive pinned certificate");
                return null;
            }
        }
    }
}
