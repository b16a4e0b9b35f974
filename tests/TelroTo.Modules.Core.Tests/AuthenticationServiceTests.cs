/*
 * Tests AuthenticationService's three sign-in paths: a user name and password checked against the
 * update service's stored hash, a web token, and a client certificate from another update service.
 * Create wires the service to the Servers fixture's master parameters, proxy factory and report
 * factory, and stores only a non-decryptable hash of the password. Refusal runs a sign-in,
 * requires it to throw AuthenticationException and returns that exception's error code.
 */
using System;
using System.Linq;
using System.Security.Claims;
using System.Security.Cryptography.X509Certificates;
using TelroTo.Business.Model;
using TelroTo.Common.Helpers;
using TelroTo.Modules.Core.Authentication.Exceptions;
using TelroTo.Modules.Core.Models;
using TelroTo.Modules.Core.PrivilegeManager;
using TelroTo.Modules.Core.Services;
using Xunit;

namespace TelroTo.Modules.Core.Tests
{
    public class AuthenticationServiceTests
    {
        private static AuthenticationService Create(Servers servers) =>
            new AuthenticationService(new UpdaterServiceParameters(null, null) { Password = Protection.CreateNonDecryptableHash("s3cret") },
                servers.MasterParameters, servers.ProxyFactory, servers.ReportFactory);

        private static AuthenticationErrorCode Refusal(Func<ClaimsIdentity> authenticate) =>
            Assert.Throws<AuthenticationException>(() => authenticate()).AuthenticationErrorCode;

        [Fact]
        public void The_update_service_password_signs_in_an_administrator()
        {
            using (var servers = new Servers())
            {
                var service = Create(servers);

                var identity = service.Authenticate("admin", "s3cret");

                Assert.Equal("admin", identity.Name);
                Assert.True(new ClaimsPrincipal(identity).IsInRole(GusRoles.Administrator));
                Assert.Equal(AuthenticationErrorCode.InvalidCredentials, Refusal(() => service.Authenticate("admin", "wrong")));
                // The debug API key's hash is not in this tree: no key opens the debug role.
                Assert.Equal(AuthenticationErrorCode.InvalidDebugApiKey, Refusal(() => service.Authenticate("admin", "s3cret", "any key")));
            }
        }

        [Fact]
        public void A_web_token_signs_in_its_directory_user_unless_the_integration_is_disabled()
        {
            using (var servers = new Servers())
            {
                var service = Create(servers);

                Assert.True(new ClaimsPrincipal(service.Authenticate("token-of-operator")).IsInRole(GusRoles.User));
                Assert.Equal(AuthenticationErrorCode.InvalidToken, Refusal(() => service.Authenticate("forged")));

                // The flag is set on the same master parameters object after the service was
                // created, so the service must read it at each sign-in rather than only when
                // constructed.
                servers.MasterParameters.IsScGusIntegrationDisabled = true;
                Assert.Equal(AuthenticationErrorCode.ScGusIntegrationDisabled, Refusal(() => service.Authenticate("token-of-admin")));
            }
        }

        /// <summary>
        /// Builds a throwaway RSA 2048 self-signed certificate with Bouncy Castle, valid from one
        /// day before now to one day after, so it is current whenever the test runs. Only the DER
        /// encoding goes into X509Certificate2, so the result carries no private key.
        /// </summary>
        private static X509Certificate2 SelfSigned(string subject)
        {
            var keys = new Org.BouncyCastle.Crypto.Generators.RsaKeyPairGenerator();
            keys.Init(new Org.BouncyCastle.Crypto.KeyGenerationParameters(new Org.BouncyCastle.Security.SecureRandom(), 2048));
            var pair = keys.GenerateKeyPair();
            var generator = new Org.BouncyCastle.X509.X509V3CertificateGenerator();
            var name = new Org.BouncyCastle.Asn1.X509.X509Name(subject);
            generator.SetSerialNumber(Org.BouncyCastle.Math.BigInteger.One);
            generator.SetIssuerDN(name);
            generator.SetSubjectDN(name);
            generator.SetNotBefore(DateTime.UtcNow.AddDays(-1));
            generator.SetNotAfter(DateTime.UtcNow.AddDays(1));
            generator.SetPublicKey(pair.Public);
            var certificate = generator.Generate(new Org.BouncyCastle.Crypto.Operators.Asn1SignatureFactory("SHA256WITHRSA", pair.Private));
            return new X509Certificate2(certificate.GetEncoded());
        }

        [Fact]
        public void An_update_service_signs_in_with_a_current_certificate_of_its_own_name()
        {
            using (var servers = new Servers())
            {
                var certificate = SelfSigned("CN=gus-42");
                var service = Create(servers);

                // The certificate's common name gus-42 matches GusId, which is what lets it sign
                // in; the same certificate presented for gus-43 is refused.
                var identity = service.Authenticate(new ClientCertificateAuthenticationRequest { GusId = "gus-42", Certificate = certificate });

                Assert.True(new ClaimsPrincipal(identity).IsInRole(GusRoles.UpdateService));
                Assert.Equal(AuthenticationErrorCode.InvalidCertificate,
                    Refusal(() => service.Authenticate(new ClientCertificateAuthenticationRequest { GusId = "gus-43", Certificate = certificate })));
            }
        }
    }
}
