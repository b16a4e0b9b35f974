/*
 * Extends ServiceOptions with a single client X.509 certificate.
 */
using System.Security.Cryptography.X509Certificates;

namespace TelroTo.Business.Model.ServiceOptions
{
    public class SlaveServiceOptions : ServiceOptions
    {
        public X509Certificate2 ClientCertificate { get; set; }
    }
}
