/*
 * Holds the file name of the XML module configuration, combined with a data folder.
 */
namespace TelroTo.Modules.Constants
{
    /// <summary>
    /// Modules constants.
    /// </summary>
    public class Modules
    {
        public class Settings
        {
            public const string ConfigurationFileName = "TelroTo.Modules.xml";
        }
    }
}
