// Stand-in for the host platform's description of a server certificate (the certificate and the host it was seen for).
using System;
using System.Security.Cryptography.X509Certificates;
using Lantedor.Diagnostics.Logging;

namespace Lantedor.Net.Security
{
    public class CertificateInfo
    {
        private CertificateInfo(X509Certificate2 certificate, string hostName)
        {
            Certificate = certificate;
            HostName = hostName;
        }

        public X509Certificate2 Certificate { get; }

        public string HostName { get; }

        public string Thumbprint => Certificate.Thumbprint;

        /// <summary>Whether the certificate names the host (its subject or one of its DNS names).</summary>
        public bool MatchesHost { get; private set; }

        public static CertificateInfo Create(X509Certificate2 certificate, string hostName, bool checkHostName, ILogger logger)
        {
            if (certificate == null)
                throw new ArgumentNullException(nameof(certificate));

            var info = new CertificateInfo(certificate, hostName);
            if (checkHostName)
            {
                string name = certificate.GetNameInfo(X509NameType.DnsName, false);
                info.MatchesHost = string.Equals(name, hostName, StringComparison.OrdinalIgnoreCase);
                if (!info.MatchesHost)
                    logger?.TraceWarning("Certificate {0} is for {1}, not {2}", certificate.Thumbprint, name, hostName);
            }
            return info;
        }
    }
}
