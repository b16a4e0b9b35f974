/*
 * Marker subclass of VersionedSerializableAttribute that labels server list schema classes.
 */
using TelroTo.Common.Xml.Serializers.Attributes;

namespace TelroTo.Business.Model.Serialization.ServerList
{
    public class VersionedServerListSerializableAttribute : VersionedSerializableAttribute
    {
    }
}
