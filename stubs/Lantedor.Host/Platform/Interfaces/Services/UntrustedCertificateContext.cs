// Stand-in for the host platform's notice that a web page presented a certificate that is not trusted.
using System.Security.Cryptography.X509Certificates;
using System.Threading;

namespace Lantedor.Platform.Interfaces.Services
{
    public class UntrustedCertificateContext
    {
        public UntrustedCertificateContext(string url, X509Certificate2 certificate, CancellationToken validationCancellation)
        {
            Url = url;
            Certificate = certificate;
            ValidationCancellation = validationCancellation;
        }

        public string Url { get; }

        public X509Certificate2 Certificate { get; }

        public CancellationToken ValidationCancellation { get; }
    }
}
