/*
 * Holds the settings file name used by the recommended-firmware settings manager.
 */
namespace TelroTo.Modules.RecommendedFirmware.Constants
{
    public class RecommendedFirmwareSettings
    {
        public const string FileName = "RecommendedFirmwareSettings.xml";
    }
}
