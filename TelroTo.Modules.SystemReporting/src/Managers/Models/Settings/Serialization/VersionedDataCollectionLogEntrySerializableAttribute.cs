namespace TelroTo.Modules.SystemReporting.Managers.Models.Settings.Serialization
{
    using Common.Xml.Serializers.Attributes;

    /// <summary>
    ///     This class marks the data collection log entry as serializable (it inherits from versioned serializable).
    /// </summary>
    public class VersionedDataCollectionLogEntrySerializableAttribute : VersionedSerializableAttribute
    {
    }
}
