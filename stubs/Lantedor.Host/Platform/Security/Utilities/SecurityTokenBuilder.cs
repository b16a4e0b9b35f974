// Stand-in for the host platform's security token helpers: a certificate as the JSON object of a trusted certificate
// in a configuration file. The member names (Subject, Thumbprint, RawData) are this stand-in's.
using System;
using System.Security.Cryptography.X509Certificates;
using System.Text;

namespace Lantedor.Platform.Security.Utilities
{
    public static class SecurityTokenBuilder
    {
        /// <summary>The certificate's subject, thumbprint and DER bytes (base 64) as a JSON object.</summary>
        public static string ConvertCertificateToJson(X509Certificate2 certificate)
        {
            if (certificate == null)
                throw new ArgumentNullException(nameof(certificate));
            var json = new StringBuilder();
            json.Append("{\"Subject\":\"").Append(Escape(certificate.Subject)).Append("\",");
            json.Append("\"Thumbprint\":\"").Append(certificate.Thumbprint).Append("\",");
            json.Append("\"RawData\":\"").Append(Convert.ToBase64String(certificate.RawData)).Append("\"}");
            return json.ToString();
        }

        private static string Escape(string text)
        {
            var escaped = new StringBuilder();
            foreach (char c in text ?? string.Empty)
            {
                if (c == '"' || c == '\\')
                    escaped.Append('\\').Append(c);
                else if (c < ' ')
                    escaped.Append("\\u").Append(((int)c).ToString("x4"));
                else
                    escaped.Append(c);
            }
            return escaped.ToString();
        }
    }
}
