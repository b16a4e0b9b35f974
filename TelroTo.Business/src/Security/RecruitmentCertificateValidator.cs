/*
 * Accepts a server TLS certificate only when the callback's sender is a WebRequest and the
 * certificate's SHA-256 thumbprint equals the one the recruit machine certificate manager holds
 * for the request's host; the chain and the policy errors are never read.
 */
namespace TelroTo.Business.Security {
    using System;
    using System.Net;
    using System.Net.Security;
    using System.Security.Cryptography.X509Certificates;

    using TelroTo.Business.Managers;
    using TelroTo.Common.Extensions;
    using TelroTo.Common.Logging;
    using TelroTo.Common.Resources;
    using TelroTo.OnlineServiceProxy.Security;

    public class RecruitmentCertificateValidator: ICertificateValidator {
        private readonly ILoggerHelper _loggerHelper;
        private readonly IRecruitMachineCertificateManager _recruitMachineCertificateManager;
        public RecruitmentCertificateValidator(ILogHelperFactory logHelperFactory, IRecruitMachineCertificateManager recruitMachineCertificateManager) {
            _loggerHelper = logHelperFactory.CreateLoggerHelper(nameof(logHelperFactory));
            _recruitMachineCertificateManager = recruitMachineCertificateManager;
        }

        public bool Validate(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors) {
            if (certificate != null) {
                var request = sender as WebRequest;
                if (request != null) {
                    var host = request.RequestUri.Host;
                    var thumbprint = _recruitMachineCertificateManager.GetCertificateThumbprintOrDefault(host);
                    // The stored thumbprint must be non-blank and match the computed one under
                    // string.Equals, which is ordinal and case-sensitive; a host with no stored
                    // thumbprint, a null certificate or a sender that is not a WebRequest all end
                    // in false.
                    if(!String.IsNullOrWhiteSpace(thumbprint?.SHA256) && thumbprint.SHA256.Equals(certificate.GetCertificateThumbprintSha256())) {
                        return true;
                    }
                }
            }
            return false;
        }
    }
}
