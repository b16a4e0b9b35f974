using TelroTo.Common.Xml.Serializers.Attributes;

namespace TelroTo.Business.Model.Serialization.UpdateRequestList
{
    /// <summary>
    /// Marks a class as a versioned form of the update request list, selected by its Version value.
    /// </summary>
    public class VersionedUpdateRequestListSerializableAttribute : VersionedSerializableAttribute
    {
    }
}
