/*
 * Abstract version 1 pinned certificate holding a SHA-256 thumbprint and an Active flag;
 * XmlInclude lets XmlSerializer handle client and server subclasses through base-typed references.
 */
using System.Xml.Serialization;

namespace TelroTo.Business.Model.Serialization.PinnedCertificate.V1
{
    [XmlInclude(typeof(ClientPinnedCertificate))]
    [XmlInclude(typeof(ServerPinnedCertificate))]
    [XmlRoot("PinnedCertificate")]
    public abstract class PinnedCertificate
    {
        public string ThumbprintSha256 { get; set; }

        public bool Active { get; set; }
    }
}
