/*
 * Server pinned certificate in the version 1 schema, rooted at ServerPinnedCertificate, adding an
 * Endpoint string to the inherited fields.
 */
using System.Xml.Serialization;

namespace TelroTo.Business.Model.Serialization.PinnedCertificate.V1
{
    [XmlRoot("ServerPinnedCertificate")]
    [VersionedServerPinnedCertificateSerializable(Version = 1)]
		public class ServerPinnedCertificate : PinnedCertificate
    {
        public string Endpoint { get; set; }
    }
}
