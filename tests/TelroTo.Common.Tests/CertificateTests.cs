/*
 * Exercises the certificate helper and the server-certificate validator through their public entry
 * points. The certificate that GenerateGusCertificate makes is passed back into
 * IsValidGusCertificateV3, so generation and validation must agree on issuer, lifetime and key
 * usages. The validator tests pass the sender as a host string, as a WebRequest and as an
 * arbitrary object, covering each shape the handler accepts or refuses.
 */
using System;
using System.Net;
using System.Net.Security;
using TelroTo.Common.Helpers;
using TelroTo.Common.Logging;
using Xunit;

namespace TelroTo.Common.Tests
{
    public class CertificateTests
    {
        [Fact]
        public void GenerateGusCertificate_makes_a_valid_v3_certificate_with_its_private_key()
        {
            // Passing false keeps the test from writing into the machine's certificate store.
            var certificate = GusCertificateHelper.GenerateGusCertificate(addCertificateToStore: false);

            Assert.NotNull(certificate);
            Assert.True(certificate.HasPrivateKey);
            Assert.Equal("CN=LorleTro", certificate.Issuer);
            Assert.True(certificate.NotAfter >= new DateTime(2099, 12, 31));
            Assert.True(GusCertificateHelper.IsValidGusCertificateV3(certificate));
        }

        [Fact]
        public void IsValidGusCertificateV3_needs_both_key_usages()
        {
            var serverOnly = GusCertificateHelper.GenerateSelfSignedCertificateV3("LorleTro", DateTime.Today, DateTime.Today.AddDays(1),
                new[] { GusCertificateHelper.ServerAuthenticationKeyUsage });

            Assert.False(GusCertificateHelper.IsValidGusCertificateV3(serverOnly));
            Assert.False(GusCertificateHelper.IsValidGusCertificateV3(null));
        }

        [Fact]
        public void CertificateValidator_accepts_only_vendor_hosts_without_policy_errors()
        {
            using (var validator = new CertificateValidator(new LogHelperFactory()))
            {
                // The host comparison ignores case, and a WebRequest sender is reduced to its
                // host, so the port in its URL does not stop the match.
                Assert.True(validator.ValidateCertificateHandler("updates.VENDOR.EXAMPLE", null, SslPolicyErrors.None));
                Assert.True(validator.ValidateCertificateHandler(WebRequest.Create("https://updates.vendor.example:4431/"), null, SslPolicyErrors.None));
                // A string sender is compared as it stands, so a port appended to the host string
                // leaves it unmatched, unlike the WebRequest above.
                Assert.False(validator.ValidateCertificateHandler("updates.vendor.example:8443", null, SslPolicyErrors.None));
                Assert.False(validator.ValidateCertificateHandler("vendor.example.evil.test", null, SslPolicyErrors.None));
                Assert.False(validator.ValidateCertificateHandler("updates.vendor.example", null, SslPolicyErrors.RemoteCertificateNameMismatch));
                Assert.False(validator.ValidateCertificateHandler(new object(), null, SslPolicyErrors.None));
            }
        }
    }
}
