namespace TelroTo.Modules.SystemReporting.Managers.Models.Settings.Serialization
{
    using TelroTo.Common.Xml.Serializers.Attributes;

    /// <summary>
    ///     This class marks the data collection settings as serializable (it inherits from versioned serializable).
    /// </summary>
    public class VersionedDataCollectionSettingsSerializableAttribute : VersionedSerializableAttribute
    {
    }
}
