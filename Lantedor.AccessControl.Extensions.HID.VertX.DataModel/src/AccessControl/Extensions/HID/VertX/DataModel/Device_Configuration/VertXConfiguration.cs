/*
 * Lazily fetches the "VertxConfig" section container from the global configuration manager on the
 * first read of Config, keeps it in a static field and subscribes a change handler. Every read
 * then returns the container's current Section.
 */
using Lantedor.Configuration;
using Lantedor.Configuration.Core;

namespace Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Device_Configuration
{
    /// <summary>
    /// Easier access the VertXConfig section of GlobalConfigurationManager
    /// </summary>
    public static class VertXConfiguration
    {
        private static SectionContainer<VertxConfig> s_vertxSection;

        public static VertxConfig Config
        {
            get
            {
                if (s_vertxSection == null)
                {
                    try
                    {
                        s_vertxSection = GlobalConfigurationManager.Instance.GetSectionContainer<VertxConfig>("VertxConfig");
                        s_vertxSection.Changed += vertxSection_Changed;
                    }
                    catch (System.Exception e)
                    {
                        // If fetching the container fails, the error is rethrown with the gconfig
                        // file name added and the original kept as the inner exception; the field
                        // stays null, so the next read tries again.
                        throw new System.Exception("Error while parsing VertxConfig.gconfig - " + e.Message, e);
                    }
                }

                return s_vertxSection.Section;
            }
        }
        private static void vertxSection_Changed(object sender, SectionChangedEventArgs<VertxConfig> e)
        {
        }
    }
}
