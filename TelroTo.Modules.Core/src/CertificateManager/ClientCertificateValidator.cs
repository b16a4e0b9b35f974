using System;
using System.Security.Cryptography.X509Certificates;

namespace TelroTo.Modules.Core.CertificateManager
{
    /// <summary>
    /// Checks that a client certificate is one an update service presents for itself: it is within its
    /// validity period and its subject common name is the update service's id.
    /// </summary>
    public class ClientCertificateValidator
    {
        private readonly Func<DateTime> _now;

        public ClientCertificateValidator(Func<DateTime> now = null)
        {
            _now = now ?? (() => DateTime.Now);
        }

        public bool IsValid(X509Certificate2 certificate, string gusId)
        {
            if (certificate == null || string.IsNullOrWhiteSpace(gusId))
            {
                return false;
            }

            var now = _now();
            if (now < certificate.NotBefore || now > certificate.NotAfter)
            {
                return false;
            }

            var commonName = certificate.GetNameInfo(X509NameType.SimpleName, false);
            return string.Equals(commonName, gusId, StringComparison.OrdinalIgnoreCase);
        }
    }
}
