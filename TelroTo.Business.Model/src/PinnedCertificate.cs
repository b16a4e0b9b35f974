using System;
using System.Security.Cryptography.X509Certificates;

namespace TelroTo.Business.Model
{
    /// <summary>
    /// A certificate this service trusts by its SHA-256 thumbprint, which is also its identifier.
    /// The certificate itself is kept in a file beside the pin, not in the pin file.
    /// </summary>
    public abstract class PinnedCertificate : IIdentifiable<string, PinnedCertificate>
    {
        public string ThumbprintSha256 { get; set; }

        public bool Active { get; set; }

        public X509Certificate2 Certificate { get; set; }

        public string GetId()
        {
            return ThumbprintSha256;
        }

        public bool IdEquals(string id)
        {
            return string.Equals(ThumbprintSha256, id, StringComparison.InvariantCultureIgnoreCase);
        }

        public bool IdEquals(PinnedCertificate other)
        {
            return other != null && IdEquals(other.ThumbprintSha256);
        }
    }
}
