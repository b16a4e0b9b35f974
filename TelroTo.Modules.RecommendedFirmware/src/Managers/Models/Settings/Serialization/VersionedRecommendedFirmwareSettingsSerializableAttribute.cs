/*
 * Marker attribute with no members of its own, used to tag the versioned recommended-firmware
 * settings classes such as V1.
 */
using TelroTo.Common.Xml.Serializers.Attributes;

namespace TelroTo.Modules.RecommendedFirmware.Managers.Models.Settings.Serialization
{
    public class VersionedRecommendedFirmwareSettingsSerializableAttribute : VersionedSerializableAttribute
    {
    }
}
