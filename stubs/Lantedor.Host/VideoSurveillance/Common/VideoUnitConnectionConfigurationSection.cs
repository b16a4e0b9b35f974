// Stand-in for the host platform's video unit connection settings (configuration section "VideoUnitConnection").
using Lantedor.Configuration;

namespace Lantedor.VideoSurveillance.Common
{
    [ConfigurationClass(DefaultName = "VideoUnitConnection")]
    public class VideoUnitConnectionConfigurationSection
    {
        public static VideoUnitConnectionConfigurationSection Default
            => GlobalConfigurationManager.GetConfigurationSection<VideoUnitConnectionConfigurationSection>("VideoUnitConnection");

        /// <summary>Whether new extensions refuse basic (unsecure) authentication.</summary>
        [ConfigurationProperty(Name = "RefuseBasicAuthenticationDefault", DefaultValue = false)]
        public bool RefuseBasicAuthenticationDefault { get; set; }
    }
}
