/*
 * Declares one read that returns Gus certificates as X509Certificate2 objects.
 */
using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;

namespace TelroTo.Business.Managers
{
    public interface ICertificateManager
    {
        IEnumerable<X509Certificate2> GetValidGusCertificates();
    }
}
