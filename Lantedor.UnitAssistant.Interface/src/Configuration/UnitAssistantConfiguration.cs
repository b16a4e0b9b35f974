/*
 * Holds one process-wide UnitAssistantSettings. Instance builds it from default settings on first
 * access unless Initialize already ran, and Initialize replaces it outright.
 */
using Lantedor.UnitAssistant.Interface.Settings;
using Newtonsoft.Json;


namespace Lantedor.UnitAssistant.Interface.Configuration
{
    public class UnitAssistantConfiguration
    {
        private static UnitAssistantConfiguration s_instance;

        /// <summary>
        /// Json.NET can use this private constructor, passing the settings member.
        /// </summary>
        [JsonConstructor]
        private UnitAssistantConfiguration(UnitAssistantSettings settings)
        {
            Settings = settings;
        }

        public static UnitAssistantConfiguration Instance
        {
            get
            {
                if (s_instance == null)
                {
                    Initialize(new UnitAssistantSettingsBuilder().WithDefaultSettings().Build());
                }

                return s_instance;
            }
        }

        public UnitAssistantSettings Settings { get; set; }

        public static void Initialize(UnitAssistantSettings settings)
        {
            s_instance = new UnitAssistantConfiguration(settings);
        }
    }
}
