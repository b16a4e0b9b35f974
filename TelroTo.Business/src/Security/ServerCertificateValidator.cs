/*
 * Accepts a server only when its certificate has the same SHA-256 thumbprint as the certificate
 * supplied at construction. Chain and SSL policy errors are ignored. The string comparison is
 * ordinal and case-sensitive, and it relies on both thumbprints coming from the same extension
 * method.
 */
using System.Security.Cryptography.X509Certificates;
using TelroTo.Common.Extensions;
using TelroTo.Common.Logging;
using TelroTo.OnlineServiceProxy.Security;

namespace TelroTo.Business.Security
{
    public class ServerCertificateValidator : ICertificateValidator
    {
        private readonly ILoggerHelper _loggerHelper;
        X509Certificate _certificate;

        public ServerCertificateValidator(ILogHelperFactory logHelperFactory, X509Certificate certificate)
        {
            _loggerHelper = logHelperFactory.CreateLoggerHelper("logHelperFactory");
            _certificate = certificate;
        }

        public bool Validate(object sender, X509Certificate serverCallbackCertificate, X509Chain chain, System.Net.Security.SslPolicyErrors sslPolicyErrors)
        {
            return _certificate.GetCertificateThumbprintSha256() == serverCallbackCertificate.GetCertificateThumbprintSha256();
        }
    }
}
