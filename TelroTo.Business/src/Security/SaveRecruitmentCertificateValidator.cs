/*
 * Accepts a server certificate by recording it for the requested host instead of checking its
 * chain. Validate takes the host from the sending WebRequest, computes the certificate's SHA-1 and
 * SHA-256 thumbprints, and returns whatever the recruitment certificate manager's TryAdd reports.
 * The manager therefore decides which host and thumbprint pairs are accepted. SSL policy errors
 * and the chain are never consulted.
 */
using System.Net;
using System.Security.Cryptography.X509Certificates;
using TelroTo.Business.Managers;
using TelroTo.Business.Model.Recruitment;
using TelroTo.Common.Extensions;
using TelroTo.Common.Logging;
using TelroTo.OnlineServiceProxy.Security;

namespace TelroTo.Business.Security
{
    public class SaveRecruitmentCertificateValidator : ICertificateValidator
    {
        private readonly ILoggerHelper _loggerHelper;
        private readonly IRecruitMachineCertificateManager _recruitMachineCertificateManager;

        public SaveRecruitmentCertificateValidator(ILogHelperFactory logHelperFactory,IRecruitMachineCertificateManager recruitMachineCertificateManager)
        {
            _loggerHelper = logHelperFactory.CreateLoggerHelper("logHelperFactory");
            _recruitMachineCertificateManager = recruitMachineCertificateManager;
        }

        public bool Validate(object sender, X509Certificate certificate, X509Chain chain, System.Net.Security.SslPolicyErrors sslPolicyErrors)
        {
            if (certificate == null) return false;

            var webRequest = sender as WebRequest;
            // Without a WebRequest sender there is no host to record the certificate under, so it
            // is refused.
            if (webRequest == null) return false;

            var host = webRequest.RequestUri.Host;
            var cert = new X509Certificate2(certificate);
            var certificateThumbprint = new CertificateThumbprint
            {
                SHA1 = cert.GetCertificateThumbprintSha1(),
                SHA256 = cert.GetCertificateThumbprintSha256()
            };

            return _recruitMachineCertificateManager.TryAdd(host, certificateThumbprint);
        }
    }
}
