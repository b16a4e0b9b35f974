// Stand-in for the host platform's request to decide on an untrusted certificate (where it was seen, and by whom).
using System.Net;
using System.Threading;
using Lantedor.Platform.Security.Trust;

namespace Lantedor.Net.Security
{
    public class UntrustedCertificateValidationInfo
    {
        public UntrustedCertificateValidationInfo(EndPoint endPoint, string hostName, CertificateInfo certificate, CertificateTrustPolicy policy, string source, CancellationToken cancellation)
        {
            EndPoint = endPoint;
            HostName = hostName;
            Certificate = certificate;
            Policy = policy;
            Source = source;
            Cancellation = cancellation;
        }

        public EndPoint EndPoint { get; }
        public string HostName { get; }
        public CertificateInfo Certificate { get; }
        public CertificateTrustPolicy Policy { get; }
        public string Source { get; }
        public CancellationToken Cancellation { get; }
    }
}
