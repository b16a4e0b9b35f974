/*
 * Marker subclass of VersionedSerializableAttribute whose Version value labels client
 * pinned-certificate schema classes.
 */
using TelroTo.Common.Xml.Serializers.Attributes;

namespace TelroTo.Business.Model.Serialization.PinnedCertificate
{
    public class VersionedClientPinnedCertificateSerializableAttribute : VersionedSerializableAttribute
    {
    }
}
