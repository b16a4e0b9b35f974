/*
 * Checks that the parameters for a signing request, extracted from a certificate, take the
 * subject's country from its C attribute even when a DC attribute comes before it. The common name
 * is read as well. The certificate is an embedded base64 constant loaded into X509Certificate2.
 */
using System;
using System.Security.Cryptography.X509Certificates;
using Lantedor.UnitAssistant.Security.Interface.CertificateManagement;
using Xunit;

namespace Lantedor.UnitAssistant.Security.Interface.Tests
{
    public class CertificateRenewalTests
    {
        // Self-signed, subject "DC=example, C=CA, CN=unit" (openssl).
        private const string Certificate = "MIIBZjCCAQsCFE7ZEe9tUuuH3ssu6BOik1ddlxvdMAoGCCqGSM49BAMCMDUxFzAVBgoJkiaJk/IsZAEZFgdleGFtcGxlMQswCQYDVQQGEwJDQTENMAsGA1UEAwwEdW5pdDAeFw0yNjEyMTUwMTQzNDdaFw0zNjEyMTIwMTQzNDdaMDUxFzAVBgoJkiaJk/IsZAEZFgdleGFtcGxlMQswCQYDVQQGEwJDQTENMAsGA1UEAwwEdW5pdDBZMBMGByqGSM49AgEGCCqGSM49AwEHA0IABIW4UGjXL8/tw2pYrJ+8n2mFVZZNIbrZZ8/rh89qQ3bZfpTuZVnspnLabfxHxrqCqSSP/s9uR7K4tMlFjgoajMowCgYIKoZIzj0EAwIDSQAwRgIhAOXZO4N4xs9BYPWdPBqJYyw7zy9eY/rtZuyLkCcv4V2iAiEAzrzqXFkfQ/UG9J5Ai8NoNb8WEN5A+rm6/ZX/3WtiW94=";

        [Fact]
        public void The_renewal_subject_takes_the_country_from_its_own_line_not_from_a_domain_component()
        {
            // The base64 text is decoded into the DER bytes that X509Certificate2 loads; only the
            // Subject of the extracted parameters is checked.
            var subject = CertificateSigningRequestParametersExtractor.ExtractParameters(new X509Certificate2(Convert.FromBase64String(Certificate))).Subject;

            // The country must come from the C entry even though a DC entry appears first in the
            // subject.
            Assert.Equal("CA", subject.Country);
            Assert.Equal("unit", subject.CommonName);
        }
    }
}
