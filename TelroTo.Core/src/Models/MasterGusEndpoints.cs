using System;

namespace TelroTo.Core.Models
{
    /// <summary>
    /// Where the master update service is reached, with the SHA-256 thumbprint and raw data of
    /// its server certificate (null when the certificate is not found).
    /// </summary>
    public class MasterGusEndpoints
    {
        public Uri[] Endpoints { get; set; }
        public string ThumbprintSha256 { get; set; }
        public byte[] ServerCertificate { get; set; }
    }
}
