// Stand-in for the host platform's TLS helpers (Lantedor.Net.Security.TlsUtil): certificate comparison and thumbprint checks.
using System;
using System.Linq;
using System.Security.Cryptography.X509Certificates;

namespace Lantedor.Net.Security
{
    public static class TlsUtil
    {
        /// <summary>Whether the text is a SHA-1 thumbprint: 40 hexadecimal digits.</summary>
        public static bool IsValidSha1Thumbprint(string thumbprint)
        {
            return thumbprint != null && thumbprint.Length == 40 && thumbprint.All(Uri.IsHexDigit);
        }

        /// <summary>Whether two certificates are the same certificate (same raw data); false when either is null.</summary>
        public static bool CertificateEquals(X509Certificate2 left, X509Certificate2 right)
        {
            if (left == null || right == null)
            {
                return false;
            }

            return left.RawData.SequenceEqual(right.RawData);
        }

        /// <summary>The certificate's subject, issuer and thumbprint on one line.</summary>
        public static string ToShortString(X509Certificate2 certificate)
        {
            if (certificate == null)
            {
                return "(none)";
            }

            return $"Subject={certificate.Subject}; Issuer={certificate.Issuer}; Thumbprint={certificate.Thumbprint}";
        }
    }
}
