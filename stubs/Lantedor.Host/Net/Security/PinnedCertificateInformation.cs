// Stand-in for the host platform's certificate the user chose to trust for one host.
using System.Net;

namespace Lantedor.Net.Security
{
    public class PinnedCertificateInformation
    {
        public PinnedCertificateInformation(CertificateInfo certificate, string hostName, EndPoint endPoint)
        {
            Certificate = certificate;
            HostName = hostName;
            EndPoint = endPoint;
        }

        public CertificateInfo Certificate { get; }
        public string HostName { get; }
        public EndPoint EndPoint { get; }
    }
}
