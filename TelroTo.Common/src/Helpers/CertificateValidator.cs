/*
 * Decides whether an HTTPS server certificate is accepted. ValidateCertificateHandler first checks
 * that the request's host and port match one of two fixed allow lists, then rejects any
 * certificate that came with SSL policy errors, logging a warning in either case. The sender is
 * read either as an HttpWebRequest, whose URI authority is used, or as an authority string given
 * directly. Each instance creates its own logger and releases it in Dispose.
 */
using TelroTo.Common.Logging;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;

namespace TelroTo.Common.Helpers
{
    public class CertificateValidator : IDisposable
    {
        private readonly ILoggerHelper _logger;

        public CertificateValidator(ILogHelperFactory logHelperFactory)
        {
            _logger = logHelperFactory.CreateLoggerHelper("CertificateValidator");
        }

        /// <summary>
        /// Suffix rules. An entry without a port matches any authority that ends in the domain with
        /// nothing after it. An entry with a port matches only that exact ":port" ending. For
        /// example "api.vendor.example:4431" passes the third entry, while
        /// "api.vendor.example:8443" matches none of them.
        /// </summary>
        private readonly IEnumerable<DomainEnding> _whiteListedDomainEndings = new List<DomainEnding>()
        {
            new DomainEnding(".VENDOR.EXAMPLE"),
            new DomainEnding(".VENDOR.EXAMPLE" ,443),      // For 7.1 SR1 and older versions
            new DomainEnding(".VENDOR.EXAMPLE" , 4431)     // For 7.2 SR1 and older versions
        };

        private readonly IEnumerable<Endpoint> _whiteListedEndpoints = new List<Endpoint>()
        {
            new Endpoint("VENDOR.EXAMPLE"),
            new Endpoint("VENDOR.EXAMPLE", 443)            // For 7.1 SR1 and older versions
        };

        public bool ValidateCertificateHandler(object sender, X509Certificate certificate, SslPolicyErrors errors)
        {
            // Validate if the host name is a lantedor provided host name.
            if (!IsAuthorityValid(sender))
            {
                _logger.TraceWarning("Trying to reach an invalid host name.");
                // The host check runs before the policy-error check, so a request to an unlisted
                // host is refused even when its certificate has no errors.
                return false;
            }
            // Validate if the server certificate is valid
            if (errors != SslPolicyErrors.None)
            {
                // Any policy error, such as a name mismatch or an untrusted chain, rejects the
                // certificate. Issuer and subject go through a resource format string, and a null
                // certificate leaves those slots empty.
                _logger.TraceWarning(string.Format(TelroTo.Common.Resources.CommonResources.STE_LOG_ERROR_LANTEDOR_HTTPS_CERTIFICATE,    
                    certificate?.Issuer,
                    certificate?.Subject));
                return false;
            }

            return true;
        }

        private bool IsAuthorityValid(object sender)
        {
            // Only these two sender shapes are understood; anything else, including null, falls
            // through to the final false.
            HttpWebRequest httpWebRequest = sender as HttpWebRequest;
            if (httpWebRequest != null)
            {
                // Uri.Authority omits the port when it is the scheme default, so a plain https
                // request to port 443 arrives here as the bare host name.
                var host = httpWebRequest.Address.Authority;
                return IsAuthorityValid(host);
            }

            var stringRequest = sender as string;
            if (stringRequest != null)
            {
                return IsAuthorityValid(stringRequest);
            }

            return false;
        }

        private bool IsAuthorityValid(string host)
        {
            if (_whiteListedDomainEndings.Any(x =>
            {
                // The comparison ignores case, so the list's upper-case domains match host names
                // as they are sent, e.g. "a.vendor.example" against ".VENDOR.EXAMPLE".
                return x.Port.HasValue ? host.EndsWith(string.Format("{0}:{1}", x.Domain, x.Port), StringComparison.InvariantCultureIgnoreCase) : host.EndsWith(x.Domain ?? "", StringComparison.InvariantCultureIgnoreCase);

            })) return true;

            if (_whiteListedEndpoints.Any(x =>
            {
                return x.Port.HasValue ? host.Equals(string.Format("{0}:{1}", x.Host, x.Port), StringComparison.InvariantCultureIgnoreCase) : host.Equals(x.Host ?? "", StringComparison.InvariantCultureIgnoreCase);

            })) return true;

            return false;
        }

        public void Dispose()
        {
            // Releases the logger created in the constructor; the null-conditional call tolerates
            // a factory that returned null.
            _logger?.Dispose();
        }

        /// <summary>
        /// Immutable suffix rule. Port stays null for the one-argument constructor, which the
        /// matcher reads as "no port may follow the domain".
        /// </summary>
        private class DomainEnding
        {
            public string Domain { get; }
            public int? Port { get; }

            public DomainEnding(string domain)
            {
                this.Domain = domain;
                Port = null;
            }

            public DomainEnding(string domain, int port)
            {
                this.Domain = domain;
                Port = port;
            }
        }

        /// <summary>
        /// Immutable exact-match rule, with the same null-port convention as DomainEnding.
        /// </summary>
        private class Endpoint
        {
            public string Host { get; }
            public int? Port { get; }

            public Endpoint(string host)
            {
                Host = host;
                Port = null;
            }

            public Endpoint(string host, int port)
            {
                Host = host;
                Port = port;
            }
        }
    }
}
