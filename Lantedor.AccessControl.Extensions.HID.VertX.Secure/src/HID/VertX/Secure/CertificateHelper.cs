/*
 * Creates RSA key pairs and self-signed SHA-256 certificates with BouncyCastle, turns them into
 * PEM text, and builds one .NET certificate per process that carries its private key.
 * GenerateKeyPair and CreateSelfSignedCertificate serve two purposes: the per-unit server
 * certificate, whose PEM is uploaded to the unit, and the extension's own certificate.
 * CreateExtensionCertificate wraps the extension's certificate in an in-memory PKCS#12 so that the
 * X509Certificate2 holds the private key. s_random is the one random source shared by key
 * generation, serial numbers, signing and the PKCS#12 save.
 */
using System;
using System.IO;
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Generators;
using Org.BouncyCastle.Crypto.Operators;
using Org.BouncyCastle.Math;
using Org.BouncyCastle.OpenSsl;
using Org.BouncyCastle.Pkcs;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.X509;
using DotNetCertificate = System.Security.Cryptography.X509Certificates.X509Certificate;
using DotNetCertificate2 = System.Security.Cryptography.X509Certificates.X509Certificate2;
using X509KeyStorageFlags = System.Security.Cryptography.X509Certificates.X509KeyStorageFlags;

namespace Lantedor.AccessControl.Extensions.HID.VertX.Secure
{
    /// <summary>The keys and certificates of OPIN over TLS: the unit's (made here and uploaded to it) and the extension's own.</summary>
    internal static class CertificateHelper
    {
        private static readonly SecureRandom s_random = new SecureRandom();
        /// <summary>
        /// A Lazy built this way uses the default thread-safety mode, so CreateExtensionCertificate
        /// runs at most once even when several threads ask first. Every unit is therefore shown the
        /// same certificate and key for the life of the process.
        /// </summary>
        private static readonly Lazy<DotNetCertificate2> s_extensionCertificate = new Lazy<DotNetCertificate2>(CreateExtensionCertificate);

        public static AsymmetricCipherKeyPair GenerateKeyPair(int keyBits)
        {
            var generator = new RsaKeyPairGenerator();
            generator.Init(new KeyGenerationParameters(s_random, keyBits));
            return generator.GenerateKeyPair();
        }

        /// <summary>A certificate of the key pair, issued to and by the given name, valid from now for the given months.</summary>
        public static X509Certificate CreateSelfSignedCertificate(AsymmetricCipherKeyPair keyPair, string name, int months)
        {
            var subject = new X509Name("CN=" + name);
            var generator = new X509V3CertificateGenerator();
            // The serial is a random 120-bit probable prime, which makes it unlikely that two
            // certificates made here share a serial.
            generator.SetSerialNumber(BigInteger.ProbablePrime(120, s_random));
            generator.SetIssuerDN(subject);
            generator.SetSubjectDN(subject);
            // NotBefore is set one day back, so a peer whose clock is up to a day behind already
            // treats the certificate as valid. NotAfter is now plus the given months, so 12 gives
            // one year.
            generator.SetNotBefore(DateTime.UtcNow.AddDays(-1));
            generator.SetNotAfter(DateTime.UtcNow.AddMonths(months));
            generator.SetPublicKey(keyPair.Public);
            return generator.Generate(new Asn1SignatureFactory("SHA256WITHRSA", keyPair.Private, s_random));
        }

        public static string GetCertificateString(X509Certificate certificate) => Pem(certificate);

        public static string GetCertificateString(DotNetCertificate certificate) => Pem(DotNetUtilities.FromX509Certificate(certificate));

        public static string GetPrivateKeyString(AsymmetricCipherKeyPair keyPair) => Pem(keyPair.Private);

        /// <summary>The certificate the extension shows the units (with its private key), made once per process.</summary>
        public static DotNetCertificate GetElbetoExtensionCertificate() => s_extensionCertificate.Value;

        private static DotNetCertificate2 CreateExtensionCertificate()
        {
            var keyPair = GenerateKeyPair(2048);
            // The certificate is named after the host machine and is valid for 12 months from the
            // first call, since the Lazy never builds it again.
            var certificate = CreateSelfSignedCertificate(keyPair, Environment.MachineName, 12);
            // Saving the key and certificate as an in-memory PKCS#12 and loading it back gives an
            // X509Certificate2 that carries the private key. The random password exists only for
            // this round trip, and Exportable lets the key be exported from the result.
            var store = new Pkcs12StoreBuilder().Build();
            store.SetKeyEntry("extension", new AsymmetricKeyEntry(keyPair.Private), new[] { new X509CertificateEntry(certificate) });
            using (var pfx = new MemoryStream())
            {
                var password = Guid.NewGuid().ToString("N");
                store.Save(pfx, password.ToCharArray(), s_random);
                return new DotNetCertificate2(pfx.ToArray(), password, X509KeyStorageFlags.Exportable);
            }
        }

        private static string Pem(object value)
        {
            using (var text = new StringWriter())
            {
                var writer = new PemWriter(text);
                writer.WriteObject(value);
                // Flush moves PemWriter's buffered output into the StringWriter before its text is
                // read.
                writer.Writer.Flush();
                return text.ToString();
            }
        }
    }
}
