/*
 * Holds the constant cleanup settings file name, reached as CoreSettings.Cleanup.SettingsFileName.
 */
namespace TelroTo.Business.Constants
{
    public class CoreSettings
    {
        public class Cleanup
        {
            public const string SettingsFileName = "CoreCleanupSettings.xml";
        }
    }
}
