/*
 * Marker subclass of VersionedSerializableAttribute whose Version value labels server
 * pinned-certificate schema classes.
 */
using TelroTo.Common.Xml.Serializers.Attributes;

namespace TelroTo.Business.Model.Serialization.PinnedCertificate
{
    public class VersionedServerPinnedCertificateSerializableAttribute : VersionedSerializableAttribute
    {
    }
}
