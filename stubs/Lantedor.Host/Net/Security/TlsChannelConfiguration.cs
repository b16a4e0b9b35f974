// Stand-in for the host platform's TLS settings of this process (Lantedor.Net.Security.TlsChannelConfiguration): the policy is held only.
using Lantedor.Platform.Security.Trust;

namespace Lantedor.Net.Security
{
    public class TlsChannelConfiguration
    {
        /// <summary>The settings of this process.</summary>
        public static TlsChannelConfiguration Default { get; } = new TlsChannelConfiguration();

        /// <summary>How certificates that do not chain to a trusted root are handled.</summary>
        public CertificateTrustPolicy GlobalCertificateValidationPolicy { get; set; } = CertificateTrustPolicy.Default;
    }
}
