/*
 * Client pinned certificate in the version 1 schema, written under the PinnedCertificate root.
 */
using System.Xml.Serialization;

namespace TelroTo.Business.Model.Serialization.PinnedCertificate.V1
{
    [XmlRoot("PinnedCertificate")]
    [VersionedClientPinnedCertificateSerializable(Version = 1)]
    public class ClientPinnedCertificate : PinnedCertificate
    {
    }
}
