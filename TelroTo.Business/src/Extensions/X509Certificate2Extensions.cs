using System;
using System.Security.Cryptography.X509Certificates;

namespace TelroTo.Business.Extensions
{
    /// <summary>
    /// Provides extension methods for the <see cref="X509Certificate2"/> class
    /// </summary>
    public static class X509Certificate2Extensions
    {
        /// <summary>
        /// Returns true if a certificate has a specific enhanced key usage, false otherwise
        /// </summary>
        /// <param name="certificate">An instance of type <see cref="X509Certificate2"/></param>
        /// <param name="key">enhanced key usage</param>
        /// <returns></returns>
        public static bool HasEnhancedKeyUsage(this X509Certificate2 certificate, string key)
        {
            // Every EKU extension is scanned, not only the first. Matching is case-insensitive on
            // the dotted OID string, for example "1.3.6.1.5.5.7.3.1".
            var enumerator = certificate.Extensions.GetEnumerator();
            while (enumerator.MoveNext())
            {
                var enhanceKeyUsageExtension = enumerator.Current as X509EnhancedKeyUsageExtension;

                if (enhanceKeyUsageExtension == null)
                    continue;

                var oidEnumerator = enhanceKeyUsageExtension.EnhancedKeyUsages.GetEnumerator();
                while (oidEnumerator.MoveNext())
                {
                    // A certificate with no EKU extension returns false even though it may have no
                    // usage restriction.
                    if (oidEnumerator.Current.Value.Equals(key, StringComparison.OrdinalIgnoreCase))
                        return true;
                }
            }

            return false;
        }
    }
}
