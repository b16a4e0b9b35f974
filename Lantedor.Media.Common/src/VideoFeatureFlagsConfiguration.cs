using Lantedor.Configuration;

namespace Lantedor.Media.Common
{
    /// <summary>Switches of video features under trial, from the "videoFeatureFlags" section of GeneralSettings.</summary>
    [ConfigurationClass(DefaultName = "videoFeatureFlags")]
    public class VideoFeatureFlagsConfiguration
    {
        public static VideoFeatureFlagsConfiguration Default { get; } = GlobalConfigurationManager.GetConfigurationSection<VideoFeatureFlagsConfiguration>("GeneralSettings");

        /// <summary>Whether RenderingActivityScope records System.Diagnostics activities.</summary>
        [ConfigurationProperty(DefaultValue = false)]
        public bool EnableDiagnosticActivityTracking { get; set; }
    }
}
