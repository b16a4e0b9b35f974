/*
 * Holds an identifier and an X.509 certificate, the source type for the authentication module's
 * request map.
 */
using System.Security.Cryptography.X509Certificates;

namespace TelroTo.Core.Models
{
    public class ClientCertificateAuthenticationRequest
    {
        public string GusId { get; set; }
        public X509Certificate2 Certificate { get; set; }
    }
}
