/*
 * Marker subclass of VersionedSerializableAttribute that labels product blueprint list schema
 * classes by version.
 */
using TelroTo.Common.Xml.Serializers.Attributes;

namespace TelroTo.Business.Model.Serialization.ProductBlueprintList
{
    public class VersionedProductBlueprintListSerializableAttribute : VersionedSerializableAttribute
    {
    }
}
