// Stand-in for the host platform's certificate workflow: reads certificates the directory stores.
using System;
using System.Security.Cryptography.X509Certificates;
using System.Threading.Tasks;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Workflows
{
    public interface IWFCertificate
    {
        Task<X509Certificate2> GetX509CertificateAsync(Guid certificateId, bool withPrivateKey);


        /// <summary>The certificate of that id, null when the directory has none.</summary>
        X509Certificate2 GetCertificate(Guid certificateId, bool withPrivateKey);
    }
}
