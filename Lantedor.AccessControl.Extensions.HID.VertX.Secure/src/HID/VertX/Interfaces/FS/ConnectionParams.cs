using System.Net;
using System.Security.Cryptography.X509Certificates;

namespace Lantedor.AccessControl.Extensions.HID.VertX.Interfaces.FS
{
    /// <summary>Where and how to open a unit's channel: the crypto of its frames, the unit's address and port, the
    /// certificate the host shows and the public key (hex) the unit's TLS certificate must have (none: any).</summary>
    public class ConnectionParams
    {
        public ConnectionParams(IVertXCrypto crypto, IPAddress address, int port, X509Certificate clientCertificate, string serverPublicKey)
        {
            Crypto = crypto;
            Address = address;
            Port = port;
            ClientCertificate = clientCertificate;
            ServerPublicKey = serverPublicKey;
        }

        public IVertXCrypto Crypto { get; }

        public IPAddress Address { get; }

        public int Port { get; }

        public X509Certificate ClientCertificate { get; }

        public string ServerPublicKey { get; }
    }
}
