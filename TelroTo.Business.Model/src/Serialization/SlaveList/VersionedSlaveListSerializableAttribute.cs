using TelroTo.Common.Xml.Serializers.Attributes;

namespace TelroTo.Business.Model.Serialization.SlaveList
{
    /// <summary>
    /// Marks a class as a versioned form of the slave list, selected by its Version value.
    /// </summary>
    public class VersionedSlaveListSerializableAttribute : VersionedSerializableAttribute
    {
    }
}
