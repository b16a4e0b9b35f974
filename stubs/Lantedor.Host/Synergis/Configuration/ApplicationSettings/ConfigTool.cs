// Stand-in for the host platform's configuration of the Config Tool client, with its default values (no configuration file is read here).
using Lantedor.Synergis.Configuration.Sections;

namespace Lantedor.Synergis.Configuration.ApplicationSettings
{
    public class ConfigTool
    {
        /// <summary>The Config Tool's settings of this process.</summary>
        public static ConfigTool Settings { get; } = new ConfigTool();

        public LicensingSection Licensing { get; set; } = new LicensingSection();
    }
}
