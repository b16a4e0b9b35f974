/*
 * Extends ServiceOptions with a client X.509 certificate and a GusId string.
 */
using System.Security.Cryptography.X509Certificates;

namespace TelroTo.Business.Model.ServiceOptions
{
    public class MasterServiceOptions : ServiceOptions
    {
        public X509Certificate2 ClientCertificate { get; set; }
        public string GusId { get; set; }
    }
}
