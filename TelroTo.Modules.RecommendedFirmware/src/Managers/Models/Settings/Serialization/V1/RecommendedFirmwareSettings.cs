/*
 * Version 1 of the serialized settings shape. Both schedule timeouts are nullable, so either may
 * be absent from the file.
 */
namespace TelroTo.Modules.RecommendedFirmware.Managers.Models.Settings.Serialization.V1
{
    [VersionedRecommendedFirmwareSettingsSerializable(Version = 1)]
    public class RecommendedFirmwareSettings
    {
        public int? MinScheduleUpdateTimeout { get; set; }
        public int? MaxScheduleUpdateTimeout { get; set; }
    }
}
