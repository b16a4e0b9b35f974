/*
 * Marker subclass of VersionedSerializableAttribute that labels enrollment request list schema
 * classes.
 */
using TelroTo.Common.Xml.Serializers.Attributes;

namespace TelroTo.Business.Model.Serialization.SlaveEnrollmentRequestList
{
    public class VersionedSlaveEnrollmentRequestListSerializableAttribute : VersionedSerializableAttribute
    {
    }
}
