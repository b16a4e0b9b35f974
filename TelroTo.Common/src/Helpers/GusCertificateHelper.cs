/*
 * Finds, checks, creates and removes certificates in the local machine's personal store. Lookups
 * by thumbprint or issuer feed three generations of validators, of which TryGetGusCertificate uses
 * only V3. Every validator checks extended key usages through HasExtendedKeyUsage, and V2 and V3
 * also tie the subject to this machine's fully qualified domain name. The generators build a
 * 2048-bit RSA X.509 v3 certificate with BouncyCastle, write it with its private key to a
 * password-protected PKCS#12 temporary file, and load that back as an X509Certificate2. V3
 * generation and validation share GetIssuerDnV3 and GetSubjectDnV3, so a certificate from
 * GenerateGusCertificate meets the V3 checks on the machine that made it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using TelroTo.Common.Constants;
using TelroTo.Common.Extensions;
using Org.BouncyCastle.Asn1;
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Generators;
using Org.BouncyCastle.Crypto.Operators;
using Org.BouncyCastle.Crypto.Prng;
using Org.BouncyCastle.Math;
using Org.BouncyCastle.Pkcs;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.X509;
using X509Name = Org.BouncyCastle.Asn1.X509.X509Name;

namespace TelroTo.Common.Helpers
{
    public static class GusCertificateHelper
    {
        /// <summary>
        /// Extended key usage OIDs that are written into generated certificates and matched as
        /// text, ignoring case, by HasExtendedKeyUsage.
        /// </summary>
        public const string ServerAuthenticationKeyUsage = "1.3.6.1.5.5.7.3.1";
        public const string ClientAuthenticationKeyUsage = "1.3.6.1.5.5.7.3.2";

        /// <summary>
        /// Returns every certificate whose full issuer distinguished name string equals issuerName,
        /// ignoring case; a name that only contains issuerName does not match. Store failures are
        /// not caught here and reach the caller.
        /// </summary>
        public static IEnumerable<X509Certificate2> GetCertificatesByIssuerName(string issuerName)
        {
            X509Store store = null;
            try
            {
                store = new X509Store(StoreName.My, StoreLocation.LocalMachine);
                store.Open(OpenFlags.ReadOnly);

                var result = new List<X509Certificate2>();
                // The list is filled inside the try, so it is complete before the finally block
                // closes the store.
                var certificates = store.Certificates.Cast<X509Certificate2>().ToList();
                foreach (var certificate in certificates)
                {
                    // Make sure that if a developer name field is added in GlobalConstants.GUS_CERTIFICATE_ISSUER, 
                    // the check returns false
                    if (certificate.IssuerName.Name != null &&
                        certificate.IssuerName.Name.Equals(issuerName, StringComparison.InvariantCultureIgnoreCase))
                    {
                        result.Add(certificate);
                    }
                }

                return result;
            }
            finally
            {
                store?.Close();
            }
        }

        public static IEnumerable<X509Certificate2> GetCertificates(string thumbprint)
        {
            // Null, empty or whitespace thumbprints return an empty sequence without opening the
            // store.
            if (string.IsNullOrWhiteSpace(thumbprint))
            {
                return Enumerable.Empty<X509Certificate2>();
            }

            X509Store store = null;
            try
            {
                store = new X509Store(StoreName.My, StoreLocation.LocalMachine);
                store.Open(OpenFlags.ReadOnly);

                // validOnly is false, so expired or untrusted certificates are returned too and
                // validity is left to the IsValid methods. The list is built before the store
                // closes.
                return store.Certificates.Find(X509FindType.FindByThumbprint, thumbprint, false).Cast<X509Certificate2>()
                    .ToList();
            }
            finally
            {
                store?.Close();
            }
        }

        public static X509Certificate2 TryGetGusCertificate(string thumbprint)
        {
            if (thumbprint == null)
            {
                return null;
            }

            // Only the V3 rules are consulted; V1 and V2 stay public but are not reached from
            // here.
            return TryGetGusCertificateV3(thumbprint);
        }

        // Version 1 of validation - checks if there's a certificate made by a GUS along with implicit server auth to it
        public static X509Certificate2 TryGetGusCertificateV1()
        {
            // Any exception, such as failing to open the store, becomes null, which cannot be told
            // apart from finding no certificate.
            try
            {
                // Takes the first match in store enumeration order. V1 accepts a certificate from
                // the fixed issuer as long as it lists server authentication.
                return GetCertificatesByIssuerName(GlobalConstants.GUS_CERTIFICATE_ISSUER)
                    .FirstOrDefault(IsValidGusCertificateV1);
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Only server authentication is required. A certificate without any enhanced key usage
        /// extension fails, because HasExtendedKeyUsage returns false for it.
        /// </summary>
        public static bool IsValidGusCertificateV1(X509Certificate2 certificate)
        {
            if (certificate == null)
            {
                return false;
            }

            // Make sure certificate has server auth
            if (!HasExtendedKeyUsage(certificate, ServerAuthenticationKeyUsage))
            {
                return false;
            }

            return true;
        }

        // Version 2 of validation - checks if there's a certificate with...
        // - a certain thumbprint
        // - a subject with a CN fedinating the machines FQDN
        // ... with both types of implicit auth to it
        public static X509Certificate2 TryGetGusCertificateV2(string thumbprint)
        {
            if (thumbprint == null)
            {
                return null;
            }

            try
            {
                // The first certificate with this thumbprint that passes V2 is returned, and
                // errors become null.
                return GetCertificates(thumbprint)
                    .FirstOrDefault(IsValidGusCertificateV2);
            }
            catch (Exception)
            {
                return null;
            }
        }

        public static bool IsValidGusCertificateV2(X509Certificate2 certificate)
        {
            if (certificate == null)
            {
                return false;
            }

            // Make sure certificate has proper usages
            if (!HasExtendedKeyUsage(certificate, ServerAuthenticationKeyUsage))
            {
                return false;
            }

            // Client authentication is also required, so certificates from
            // GenerateSelfSignedCertificateV1, which list only server authentication, fail V2 and
            // V3.
            if (!HasExtendedKeyUsage(certificate, ClientAuthenticationKeyUsage))
            {
                return false;
            }

            // Make sure that this certificate is meant for the machine it's being used on
            var fullyQualifiedDomainName = NetworkHelper.GetFullyQualifiedDomainName();
            // Compares the whole subject string, so it must be exactly CN=<FQDN>. A V3 subject
            // adds a DN qualifier attribute and therefore does not pass this check.
            if (!string.Equals(certificate.SubjectName.Name, $"CN={fullyQualifiedDomainName}",
                StringComparison.InvariantCultureIgnoreCase))
            {
                return false;
            }

            return true;
        }

        // Version 3 of validation - checks if there's a certificate with...
        // - a certain thumbprint
        // - a subject with a CN fedinating the machines FQDN
        // - an issuer with a CN fedinating "LorleTro"
        // ... with both types of implicit auth to it
        public static X509Certificate2 TryGetGusCertificateV3(string thumbprint)
        {
            if (thumbprint == null)
            {
                return null;
            }

            try
            {
                // Same lookup and null-on-error pattern as V2, applying the V3 rules.
                return GetCertificates(thumbprint).FirstOrDefault(IsValidGusCertificateV3);
            }
            catch (Exception)
            {
                return null;
            }
        }

        public static bool IsValidGusCertificateV3(X509Certificate2 certificate)
        {
            if (certificate == null)
            {
                return false;
            }

            // Make sure certificate has proper usages
            if (!HasExtendedKeyUsage(certificate, ServerAuthenticationKeyUsage))
            {
                return false;
            }

            if (!HasExtendedKeyUsage(certificate, ClientAuthenticationKeyUsage))
            {
                return false;
            }

            // Make sure that the certificate has a subject
            if (string.IsNullOrWhiteSpace(certificate.SubjectName?.Name))
            {
                return false;
            }
          
            // BouncyCastle's Equivalent compares names attribute by attribute, so the checks below
            // do not depend on how .NET formats the SubjectName or IssuerName text.
            var bouncyCastleCertificate = DotNetUtilities.FromX509Certificate(certificate);

            // Certificates from another issuer are not checked any further
            var expectedIssuerName = GetIssuerDnV3("LorleTro");
            // Because the subject check below is skipped for these, they are accepted on the two
            // usages and a non-empty subject alone.
            if (!bouncyCastleCertificate.IssuerDN.Equivalent(expectedIssuerName))
            {
                return true;
            }
            
            // Make sure that the certificate is made for this machine and for GEM
            var expectedSubjectName = GetSubjectDnV3(NetworkHelper.GetFullyQualifiedDomainName(),"Lantedor");
            // Expects CN set to this machine's FQDN plus the fixed DN qualifier that
            // GenerateSelfSignedCertificateV3 writes, so a copy moved to a machine with another
            // name fails.
            return bouncyCastleCertificate.SubjectDN.Equivalent(expectedSubjectName);
        }

        /// <summary>
        /// Creates a V3 certificate under the fixed issuer name with both usages and, by default,
        /// adds it to the local machine personal store. Returns null on any failure, whether in
        /// generation or in store access.
        /// </summary>
        public static X509Certificate2 GenerateGusCertificate(bool addCertificateToStore = true)
        {
            X509Store store = null;
            try
            {
                // Valid from local midnight of the previous day up to a fixed end date.
                var certificate = GenerateSelfSignedCertificateV3("LorleTro",
                    DateTime.Today.AddDays(-1), new DateTime(2100, 1, 1),
                    new[] {GusCertificateHelper.ServerAuthenticationKeyUsage, GusCertificateHelper.ClientAuthenticationKeyUsage});
                // Without store insertion the store is never opened, so the finally block sees
                // null and does nothing.
                if (!addCertificateToStore)
                {
                    return certificate;
                }

                store = new X509Store(StoreName.My, StoreLocation.LocalMachine);
                // ReadWrite is needed for Add; the read-only opens used by the lookups would not
                // allow it.
                store.Open(OpenFlags.ReadWrite);

                store.Add(certificate);

                return certificate;
            }
            catch (Exception)
            {
                return null;
            }
            finally
            {
                store?.Close();
            }
        }
        
        /// <summary>
        /// Forwards unchanged to GenerateSelfSignedCertificateV3, the layout that
        /// IsValidGusCertificateV3 expects.
        /// </summary>
        public static X509Certificate2 GenerateSelfSignedCertificateLatest(string certificateName, DateTime validFrom,
            DateTime validUntil, IEnumerable<string> extendedKeyUsages)
        { return GenerateSelfSignedCertificateV3(certificateName, validFrom,
                validUntil,
                extendedKeyUsages);
        }

        // Version 1 of generating certificate - creates a certificate with...
        // - a subject and an issuer both set to the given certificate name
        // ... with only server auth to it
        public static X509Certificate2 GenerateSelfSignedCertificateV1(string certificateName, DateTime validFrom,
            DateTime validUntil)
        {
            // Generating Random Numbers
            var randomGenerator = new CryptoApiRandomGenerator();
            // One SecureRandom feeds both the key generation and the serial number.
            var random = new SecureRandom(randomGenerator);

            // The Certificate Generator
            var certificateGenerator = new RsaKeyPairGenerator();

            // Setting the key strength
            certificateGenerator.Init(new KeyGenerationParameters(random, 2048));

            // Generate a new key pair
            var keyPair = certificateGenerator.GenerateKeyPair();

            // V1 signs by naming this algorithm on the generator and passing the private key to
            // Generate; V2 and V3 wrap the same algorithm in an Asn1SignatureFactory.
            const string signatureAlgorithm = "SHA256withRSA";

            // The Certificate Generator
            var certGenerator = new X509V3CertificateGenerator();

            var commonName = certificateName;
            // The name is parsed as distinguished name text, so V1 callers must pass something
            // like CN=name themselves, whereas V2 and V3 add the CN= prefix.
            var issuerDn = new X509Name(commonName);

            // Serial Number
            var serialNumber =
                BigInteger.ProbablePrime(120, random);

            // A random 120-bit probable prime is positive; the same value is repeated in the
            // authority key identifier.
            certGenerator.SetSerialNumber(serialNumber);

            // Issuer and Subject Name
            certGenerator.SetSubjectDN(issuerDn);
            // Issuer equals subject, so the certificate names itself as issuer; it is signed with
            // its own private key below.
            certGenerator.SetIssuerDN(issuerDn);

            // Valid For
            certGenerator.SetNotAfter(validUntil);
            certGenerator.SetNotBefore(validFrom);

            certGenerator.SetSignatureAlgorithm(signatureAlgorithm);

            // Subject Public Key
            certGenerator.SetPublicKey(keyPair.Public);

            // The authority key identifier points back at this certificate through its own public
            // key, issuer name and serial, since it is its own issuer.
            certGenerator.AddExtension(
                X509Extensions.AuthorityKeyIdentifier.Id, false,
                new AuthorityKeyIdentifier(
                    SubjectPublicKeyInfoFactory.CreateSubjectPublicKeyInfo(keyPair.Public),
                    new GeneralNames(new GeneralName(issuerDn)), serialNumber));

            // V1 takes no usage list and always writes only server authentication.
            certGenerator.AddExtension(
                X509Extensions.ExtendedKeyUsage.Id, false,
                new ExtendedKeyUsage(new ArrayList {new DerObjectIdentifier(ServerAuthenticationKeyUsage)}));

            #region Generation

            // Writes a local-time timestamp to the System.Diagnostics trace listeners before
            // signing.
            System.Diagnostics.Trace.WriteLine(
                "GenerateSelfSignedCertificate generating " + DateTime.Now.ToString());

            // Generating the Certificate
            var certificate = certGenerator.Generate(keyPair.Private);

            #endregion
            #region TemporaryFileIoHack

            // A throwaway password made of the first 24 characters of a new GUID in its hyphenated
            // form. It is used only to write and read back the temporary PKCS#12 file.
            var password = Guid.NewGuid().ToString().Substring(0, 24);
            // GetTempFileName creates an empty, uniquely named file. Create below truncates and
            // overwrites it, and the finally block deletes it even if loading fails.
            var temporaryFile = new System.IO.FileInfo(System.IO.Path.GetTempFileName());
            try
            {
                var store = new Pkcs12Store();

                var certificateEntry = new X509CertificateEntry(certificate);

                // certificateName serves only as the alias inside the PKCS#12 store.
                store.SetCertificateEntry(certificateName, certificateEntry);

                // Pairing the private key with the certificate entry is what lets the loaded
                // X509Certificate2 carry its private key.
                store.SetKeyEntry(certificateName, new AsymmetricKeyEntry(keyPair.Private),
                    new[] {certificateEntry});

                using (var fileStream = temporaryFile.Create())
                {
                    store.Save(fileStream, password.ToCharArray(),
                        new SecureRandom(new CryptoApiRandomGenerator()));
                }

                #endregion
                // MachineKeySet puts the key in the machine key store, matching the LocalMachine
                // certificate store, and Exportable allows it to be exported. PersistKeySet keeps
                // the key after this object and the temporary file are gone.
                return new X509Certificate2(temporaryFile.FullName, password,
                    X509KeyStorageFlags.MachineKeySet | X509KeyStorageFlags.Exportable |
                    X509KeyStorageFlags.PersistKeySet);
            }
            finally
            {
                // Removes the password-protected file; the imported key survives through
                // PersistKeySet.
                temporaryFile.Delete();
            }
        }

        // Version 2 of generating certificate - creates a certificate with...
        // - a subject with a CN fedinating the machines FQDN
        // - a SAN with an DNS name fedinating the machines FQDN
        // - an issuer with a CN fedinating the given certificate name
        // ... with both types of implicit auth to it
        public static X509Certificate2 GenerateSelfSignedCertificateV2(string certificateName, DateTime validFrom,
            DateTime validUntil, IEnumerable<string> extendedKeyUsages)
        {
            // Generating Random Numbers
            var randomGenerator = new CryptoApiRandomGenerator();
            var random = new SecureRandom(randomGenerator);

            // The Certificate Generator
            var certificateGenerator = new RsaKeyPairGenerator();

            // Setting the key strength
            certificateGenerator.Init(new KeyGenerationParameters(random, 2048));

            // Generate a new key pair
            var keyPair = certificateGenerator.GenerateKeyPair();
            const string signatureAlgorithm = "SHA256withRSA";

            // Signs with SHA256withRSA using the new private key when Generate is called below.
            var signatureFactory = new Asn1SignatureFactory(signatureAlgorithm, keyPair.Private);

            // The Certificate Generator
            var certGenerator = new X509V3CertificateGenerator();

            // Serial Number
            var serialNumber =
                BigInteger.ProbablePrime(120, random);

            certGenerator.SetSerialNumber(serialNumber);

            // Issuer and Subject Name
            certGenerator.SetIssuerDN(new X509Name("CN=" + certificateName));
            // Read once so that the subject CN and the DNS subject alternative name hold the same
            // value.
            var machineFullyQualifiedDomainName = NetworkHelper.GetFullyQualifiedDomainName();
            certGenerator.SetSubjectDN(new X509Name("CN=" + machineFullyQualifiedDomainName));

            // Valid For
            certGenerator.SetNotAfter(validUntil);
            certGenerator.SetNotBefore(validFrom);
            // Subject Public Key
            certGenerator.SetPublicKey(keyPair.Public);

            // A single DNS entry equal to the FQDN.
            var subjectAlternativeNames = new DerSequence(
                new GeneralName(GeneralName.DnsName, machineFullyQualifiedDomainName)
            );

            certGenerator.AddExtension(
                X509Extensions.SubjectAlternativeName.Id, false, subjectAlternativeNames);
            // The authority key identifier names the issuer as CN=<certificateName> and reuses
            // this certificate's own public key and serial.
            certGenerator.AddExtension(
                X509Extensions.AuthorityKeyIdentifier.Id, false,
                new AuthorityKeyIdentifier(
                    SubjectPublicKeyInfoFactory.CreateSubjectPublicKeyInfo(keyPair.Public),
                    new GeneralNames(
                        new GeneralName(new X509Name("CN=" + certificateName))),
                    serialNumber));

            // Usages come from the caller. Each string must be dotted OID text, or the
            // DerObjectIdentifier constructor throws, which GenerateGusCertificate turns into
            // null.
            certGenerator.AddExtension(
                X509Extensions.ExtendedKeyUsage.Id, false,
                new ExtendedKeyUsage(extendedKeyUsages.Select(x => new DerObjectIdentifier(x)).ToList()));

            #region Generation

            System.Diagnostics.Trace.WriteLine(
                "GenerateSelfSignedCertificate generating " + DateTime.Now.ToString());

            // Generating the Certificate
            var certificate = certGenerator.Generate(signatureFactory);

            #endregion
            #region TemporaryFileIoHack

            // The same PKCS#12 round trip as V1, producing an X509Certificate2 with a persisted,
            // exportable machine key.
            var password = Guid.NewGuid().ToString().Substring(0, 24);
            var temporaryFile = new System.IO.FileInfo(System.IO.Path.GetTempFileName());
            try
            {
                var store = new Pkcs12Store();

                var certificateEntry = new X509CertificateEntry(certificate);

                store.SetCertificateEntry(certificateName, certificateEntry);

                store.SetKeyEntry(certificateName, new AsymmetricKeyEntry(keyPair.Private),
                    new[] {certificateEntry});

                using (var fileStream = temporaryFile.Create())
                {
                    store.Save(fileStream, password.ToCharArray(),
                        new SecureRandom(new CryptoApiRandomGenerator()));
                }

                #endregion
                return new X509Certificate2(temporaryFile.FullName, password,
                    X509KeyStorageFlags.MachineKeySet | X509KeyStorageFlags.Exportable |
                    X509KeyStorageFlags.PersistKeySet);
            }
            finally
            {
                temporaryFile.Delete();
            }
        }

        // Version 3 of generating certificate - creates a certificate with...
        // - a subject with a CN fedinating the machines FQDN
        //      - a DN qualifier of Lantedor
        // - a SAN with an DNS name fedinating the machines FQDN
        // - an issuer with a CN fedinating the given certificate name
        // ... with both types of implicit auth to it
        public static X509Certificate2 GenerateSelfSignedCertificateV3(string certificateName, DateTime validFrom,
            DateTime validUntil, IEnumerable<string> extendedKeyUsages)
        {
            // Generating Random Numbers
            var randomGenerator = new CryptoApiRandomGenerator();
            var random = new SecureRandom(randomGenerator);

            // The Certificate Generator
            var certificateGenerator = new RsaKeyPairGenerator();

            // Setting the key strength
            certificateGenerator.Init(new KeyGenerationParameters(random, 2048));

            // Generate a new key pair
            var keyPair = certificateGenerator.GenerateKeyPair();
            const string signatureAlgorithm = "SHA256withRSA";

            var signatureFactory = new Asn1SignatureFactory(signatureAlgorithm, keyPair.Private);

            // The Certificate Generator
            var certGenerator = new X509V3CertificateGenerator();

            // Serial Number
            var serialNumber =
                BigInteger.ProbablePrime(120, random);

            certGenerator.SetSerialNumber(serialNumber);

            // Issuer and Subject Name
            certGenerator.SetIssuerDN(GetIssuerDnV3(certificateName));
            var machineFullyQualifiedDomainName = NetworkHelper.GetFullyQualifiedDomainName();
            // The subject carries CN=<FQDN> followed by a DN qualifier attribute.
            // IsValidGusCertificateV3 requires this for certificates from the fixed issuer, and it
            // makes the V2 string check fail.
            certGenerator.SetSubjectDN(
                GetSubjectDnV3(machineFullyQualifiedDomainName, "Lantedor"));

            // Valid For
            certGenerator.SetNotAfter(validUntil);
            certGenerator.SetNotBefore(validFrom);
            // Subject Public Key
            certGenerator.SetPublicKey(keyPair.Public);

            var subjectAlternativeNames = new DerSequence(
                new GeneralName(GeneralName.DnsName, machineFullyQualifiedDomainName)
            );

            certGenerator.AddExtension(
                X509Extensions.SubjectAlternativeName.Id, false, subjectAlternativeNames);
            // Unlike the issuer DN, the issuer name in the authority key identifier is still
            // parsed from CN= text, as in V2.
            certGenerator.AddExtension(
                X509Extensions.AuthorityKeyIdentifier.Id, false,
                new AuthorityKeyIdentifier(
                    SubjectPublicKeyInfoFactory.CreateSubjectPublicKeyInfo(keyPair.Public),
                    new GeneralNames(
                        new GeneralName(new X509Name("CN=" + certificateName))),
                    serialNumber));

            // As in V2, usages come from the caller; GenerateGusCertificate passes both server and
            // client authentication.
            certGenerator.AddExtension(
                X509Extensions.ExtendedKeyUsage.Id, false,
                new ExtendedKeyUsage(extendedKeyUsages.Select(x => new DerObjectIdentifier(x)).ToList()));

            #region Generation

            System.Diagnostics.Trace.WriteLine(
                "GenerateSelfSignedCertificate generating " + DateTime.Now.ToString());

            // Generating the Certificate
            var certificate = certGenerator.Generate(signatureFactory);

            #endregion
            #region TemporaryFileIoHack

            var password = Guid.NewGuid().ToString().Substring(0, 24);
            var temporaryFile = new System.IO.FileInfo(System.IO.Path.GetTempFileName());
            try
            {
                var store = new Pkcs12Store();

                var certificateEntry = new X509CertificateEntry(certificate);

                // The name is only the alias inside the temporary PKCS#12 store.
                store.SetCertificateEntry(certificateName, certificateEntry);

                store.SetKeyEntry(certificateName, new AsymmetricKeyEntry(keyPair.Private),
                    new[] {certificateEntry});

                using (var fileStream = temporaryFile.Create())
                {
                    store.Save(fileStream, password.ToCharArray(),
                        new SecureRandom(new CryptoApiRandomGenerator()));
                }

                #endregion
                // Loaded with the same key flags as V1 and V2, so the private key stays in the
                // machine key store after the temporary file is deleted.
                return new X509Certificate2(temporaryFile.FullName, password,
                    X509KeyStorageFlags.MachineKeySet | X509KeyStorageFlags.Exportable |
                    X509KeyStorageFlags.PersistKeySet);
            }
            finally
            {
                temporaryFile.Delete();
            }
        }

        /// <summary>
        /// Removes one certificate from the local machine personal store. Returns false for null
        /// input or on any exception, such as lacking write access.
        /// </summary>
        public static bool TryDeleteCertificate(X509Certificate2 certificate)
        {
            if (certificate == null)
            {
                return false;
            }
            X509Store store = null;
            try
            {
                store = new X509Store(StoreName.My, StoreLocation.LocalMachine);
                store.Open(OpenFlags.ReadWrite);

                store.Remove(certificate);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
            finally
            {
                store?.Close();
            }
        }

        /// <summary>
        /// Removes every certificate matching the thumbprint. The per-certificate results are
        /// ignored, so true means the lookup ran without throwing, not that each removal succeeded.
        /// </summary>
        public static bool TryDeleteCertificate(string thumbprint)
        {
            // Blank thumbprints return false before any store access; otherwise GetCertificates
            // would return an empty set and this method would return true.
            if (string.IsNullOrWhiteSpace(thumbprint))
            {
                return false;
            }

            try
            {
                var certificates = GetCertificates(thumbprint);

                foreach (var x509Certificate2 in certificates)
                {
                    TryDeleteCertificate(x509Certificate2);
                }
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Lists every local machine personal certificate carrying both server and client
        /// authentication, with no issuer, subject or thumbprint check. It can therefore include
        /// certificates that IsValidGusCertificateV3 rejects.
        /// </summary>
        public static IEnumerable<X509Certificate2> GetValidGusCertificates()
        {
            X509Store store = null;
            try
            {
                store = new X509Store(StoreName.My, StoreLocation.LocalMachine);
                store.Open(OpenFlags.ReadOnly);

                // Built as a list so it is complete before the store is closed.
                return store.Certificates.Cast<X509Certificate2>()
                    .Where(x => HasExtendedKeyUsage(x, ClientAuthenticationKeyUsage))
                    .Where(x => HasExtendedKeyUsage(x, ServerAuthenticationKeyUsage))
                    .ToList();
            }
            finally
            {
                store?.Close();
            }
        }

        /// <summary>
        /// Builds a name with one CN attribute; the OID list fixes attribute order and the table
        /// supplies each value.
        /// </summary>
        private static X509Name GetIssuerDnV3(string cn)
        {
            var oids = new List<DerObjectIdentifier>
            {
                X509Name.CN,
            };

            IDictionary values = new System.Collections.Hashtable
            {
                {X509Name.CN,cn},
            };

            return new X509Name(oids, values);
        }

        /// <summary>
        /// Builds CN followed by dnQualifier, in the order of the oids list. Generation and V3
        /// validation both call it, so changing the order or the attributes changes what validation
        /// accepts.
        /// </summary>
        private static X509Name GetSubjectDnV3(string cn, string dnQualifier)
        {
            var oids = new List<DerObjectIdentifier>
            {
                X509Name.CN,
                X509Name.DnQualifier
            };

            IDictionary values = new System.Collections.Hashtable
            {
                {X509Name.CN,cn},
                {X509Name.DnQualifier,dnQualifier}
            };

            return new X509Name(oids, values);
        }

        /// <summary>
        /// Walks every extension and every OID in each enhanced key usage extension, returning true
        /// on the first OID equal to key, ignoring case. A certificate with no such extension
        /// yields false.
        /// </summary>
        private static bool HasExtendedKeyUsage(X509Certificate2 certificate, string key)
        {
            var extensions = certificate.Extensions.GetEnumerator();
            while (extensions.MoveNext())
            {
                if (extensions.Current is X509EnhancedKeyUsageExtension ekuExtension)
                {
                    var oids = ekuExtension.EnhancedKeyUsages.GetEnumerator();
                    while (oids.MoveNext())
                    {
                        if (oids.Current.Value.Equals(key, StringComparison.OrdinalIgnoreCase))
                        {
                            return true;
                        }
                    }
                }
            }

            return false;
        }
    }
}
