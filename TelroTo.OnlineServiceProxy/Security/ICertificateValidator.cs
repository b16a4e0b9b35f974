using System.Net.Security;
using System.Security.Cryptography.X509Certificates;

namespace TelroTo.OnlineServiceProxy.Security
{
    /// <summary>
    /// Checks the certificate a server presents on a TLS connection. A connection is accepted when
    /// any of the validators given to a service accepts it.
    /// </summary>
    public interface ICertificateValidator
    {
        bool Validate(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors);
    }
}
