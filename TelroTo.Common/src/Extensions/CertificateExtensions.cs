/*
 * Computes SHA-1 and SHA-256 fingerprints of certificates as uppercase hex strings. The
 * certificate variants hash the whole encoded certificate, while the public-key variants hash only
 * the bytes from GetPublicKey. As a result, a certificate reissued with the same key keeps its
 * public-key thumbprint but gets a new certificate thumbprint. Every method hashes once, then
 * writes two hex digits per byte: SHA-1 gives 40 characters and SHA-256 gives 64. A null
 * certificate throws NullReferenceException when its bytes are read.
 */
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;

namespace TelroTo.Common.Extensions
{
    public static class CertificateExtensions
    {
        /// <summary>
        /// Hashes the raw encoded certificate bytes, which gives the same value as the standard
        /// SHA-1 certificate thumbprint.
        /// </summary>
        public static string GetCertificateThumbprintSha1(this X509Certificate2 certificate)
        {
            byte[] hash;
            using (var sha1 = new SHA1Managed())
            {
                hash = sha1.ComputeHash(certificate.RawData);
            }
           
            // Capacity is two characters per hash byte, so the builder never has to grow.
            var sb = new StringBuilder(hash.Length * 2);
            foreach (byte b in hash)
            {
                // "X2" pads to two uppercase digits, so byte 0x0A becomes "0A", not "a".
                sb.Append(b.ToString("X2"));
            }

            return sb.ToString();
        }

        /// <summary>
        /// Overload for the base X509Certificate type. GetRawCertData returns the same encoded
        /// bytes as RawData, so both overloads give the same result for one certificate.
        /// </summary>
        public static string GetCertificateThumbprintSha256(this X509Certificate certificate)
        {
            byte[] hash;
            using (var sha256 = new SHA256Managed())
            {
                hash = sha256.ComputeHash(certificate.GetRawCertData());
            }
           
            var sb = new StringBuilder(hash.Length * 2);
            foreach (byte b in hash)
            {
                sb.Append(b.ToString("X2"));
            }

            return sb.ToString();
        }

        public static string GetCertificateThumbprintSha256(this X509Certificate2 certificate)
        {
            byte[] hash;
            using (var sha256 = new SHA256Managed())
            {
                hash = sha256.ComputeHash(certificate.RawData);
            }
           
            var sb = new StringBuilder(hash.Length * 2);
            foreach (byte b in hash)
            {
                sb.Append(b.ToString("X2"));
            }

            return sb.ToString();
        }

        /// <summary>
        /// Hashes only the key bytes, without the certificate's other fields.
        /// </summary>
        public static string GetPublicKeyThumbprintSha1(this X509Certificate2 certificate)
        {
            byte[] hash;
            using (var sha1 = new SHA1Managed())
            {
                hash = sha1.ComputeHash(certificate.GetPublicKey());
            }
           
            var sb = new StringBuilder(hash.Length * 2);
            foreach (byte b in hash)
            {
                sb.Append(b.ToString("X2"));
            }

            return sb.ToString();
        }

        public static string GetPublicKeyThumbprintSha256(this X509Certificate2 certificate)
        {
            byte[] hash;
            using (var sha256 = new SHA256Managed())
            {
                hash = sha256.ComputeHash(certificate.GetPublicKey());
            }
           
            var sb = new StringBuilder(hash.Length * 2);
            foreach (byte b in hash)
            {
                sb.Append(b.ToString("X2"));
            }

            return sb.ToString();
        }
    }
}
