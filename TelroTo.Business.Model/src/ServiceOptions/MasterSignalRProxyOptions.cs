/*
 * Standalone settings that do not derive from ServiceOptions. They hold a master address, a GusId
 * and a client certificate.
 */
using System.Security.Cryptography.X509Certificates;

namespace TelroTo.Business.Model.ServiceOptions
{
    public class MasterSignalRProxyOptions
    {
        public string MasterAddress { get; set; }
        public string GusId { get; set; }
        public X509Certificate2 ClientCertificate { get; set; }
    }
}
