/*
 * Marker subclass of VersionedSerializableAttribute that labels product list schema classes.
 */
using TelroTo.Common.Xml.Serializers.Attributes;

namespace TelroTo.Business.Model.Serialization.ProductList
{
    public class VersionedProductListSerializableAttribute : VersionedSerializableAttribute
    {
    }
}
