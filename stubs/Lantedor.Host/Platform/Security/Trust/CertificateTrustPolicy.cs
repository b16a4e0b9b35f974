// Stand-in for the host platform's policy for certificates that do not chain to a trusted root.
namespace Lantedor.Platform.Security.Trust
{
    public enum CertificateTrustPolicy
    {
        /// <summary>A certificate is accepted only once pinned for its host.</summary>
        Default,
        TrustAllCertificates,
        AutomaticallyTrustOnChange,
        DoNotTrustOnChange,
        ManuallyTrustOnChange,
    }
}
