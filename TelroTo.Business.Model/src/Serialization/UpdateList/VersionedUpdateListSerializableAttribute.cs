using TelroTo.Common.Xml.Serializers.Attributes;

namespace TelroTo.Business.Model.Serialization.UpdateList
{
    /// <summary>
    /// Marks a class as a versioned form of the update list, selected by its Version value.
    /// </summary>
    public class VersionedUpdateListSerializableAttribute : VersionedSerializableAttribute
    {
    }
}
