using System.Security.Cryptography.X509Certificates;

namespace TelroTo.Modules.Core.Models
{
    /// <summary>
    /// An update service (GUS) that signs in with its client certificate.
    /// </summary>
    public class ClientCertificateAuthenticationRequest
    {
        public string GusId { get; set; }
        public X509Certificate2 Certificate { get; set; }
    }
}
