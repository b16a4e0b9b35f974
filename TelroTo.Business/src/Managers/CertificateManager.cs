using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;
using TelroTo.Common.Helpers;

namespace TelroTo.Business.Managers
{
    /// <summary>
    /// This class handles operations made on certificates in the business layer
    /// </summary>
    public class CertificateManager : ICertificateManager
    {
        /// <summary>
        /// Only the helper decides which certificates count as valid.
        /// </summary>
        public IEnumerable<X509Certificate2> GetValidGusCertificates()
        {
            return GusCertificateHelper.GetValidGusCertificates();
        }
    }
}
