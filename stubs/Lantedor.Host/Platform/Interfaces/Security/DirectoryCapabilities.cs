// Stand-in for the host platform's capabilities a directory announces to a client before logon (Lantedor.Platform.Interfaces.Security.DirectoryCapabilities).
namespace Lantedor.Platform.Interfaces.Security
{
    public class DirectoryCapabilities
    {
        public DirectoryConnectionStatus Status { get; set; }
    
        public bool SupportsImplicitAuthentication { get; set; }

        /// <summary>The directory's address as "host:port".</summary>
        public string DirectoryEndpoint { get; set; }

        /// <summary>The certificate the directory presents.</summary>
        public Lantedor.Net.Security.CertificateInfo DirectoryCertificate { get; set; }

        /// <summary>The identity providers the user picks from for a passive sign-in (null when none is announced).</summary>
        public System.Collections.Generic.List<Lantedor.Platform.Security.Claims.DomainLoginInfo> PassiveAuthExplicitDomains { get; set; }
    }
}
