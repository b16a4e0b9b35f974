using Lantedor.Configuration;

namespace Lantedor.Media.Common
{
    /// <summary>
    /// Video configuration features. Use this configuration section to enable/disable different video features.
    /// </summary>
    [ConfigurationClassAttribute(DefaultName = "videoFeatures")]
    public class VideoFeaturesConfigurationSection
    {
        /// <summary>
        /// Gets the default VideoFeaturesConfigurationSection.
        /// </summary>
        public static VideoFeaturesConfigurationSection Default { get; }

        static VideoFeaturesConfigurationSection()
        {
            // This runs once per AppDomain, on first use of the type, and reads the
            // "GeneralSettings" section. Changes made after that are not seen through Default.
            Default = GlobalConfigurationManager.GetConfigurationSection<VideoFeaturesConfigurationSection>("GeneralSettings");
        }

        /// <summary>
        /// Gets or sets if exotic MP4 formats (such as h264, h265) should be allowed.
        /// default is false.
        /// </summary>
        [ConfigurationProperty(DefaultValue = false, Name = "allowExoticMp4")]
        public bool AllowExoticMp4Formats { get; set; }

        /// <summary>
        /// Gets or sets if MJPEG export should be allowed.
        /// default is true.
        /// </summary>
        [ConfigurationProperty(DefaultValue = true, Name = "allowMjpegMp4")]
        public bool AllowMjpegMp4Format { get; set; }

        /// <summary>
        /// Gets or sets if hardware encoding or transcoding should be allowed.
        /// default is true.
        /// </summary>
        [ConfigurationProperty(DefaultValue = true, Name = "allowHWEncoder")]
        public bool AllowHardwareEncoding { get; set; }

        /// <summary>
        /// Gets or sets if hardware rescaling is allowed on encodings.
        /// default is true.
        /// </summary>
        [ConfigurationProperty(DefaultValue = true, Name = "allowHWRescale")]
        public bool AllowHardwareRescaling { get; set; }

        /// <summary>
        /// Gets or sets threshold to skip frames.
        /// default is 5 images
        /// </summary>
        [ConfigurationProperty(DefaultValue = 5)]
        public int NvidiaOutOfMemoryThreshold { get; set; }

        /// <summary>
        /// Gets or sets amount of time to wait before retrying to decode when out of memory
        /// default is 5 milliseconds
        /// </summary>
        [ConfigurationProperty(DefaultValue = 5)]
        public int NvidiaOutOfMemorySleep { get; set; }

        /// <summary>
        /// Gets or sets the amount of successful frames to decode before we mark
        /// ourselves out of startup lag.
        /// default is 300 frames
        /// </summary>
        [ConfigurationProperty(DefaultValue = 300)]
        public int NvidiaSteadyStateDecodedFrameCount { get; set; }

        /// <summary>
        /// Use improved zoom (smooth) 
        /// </summary>
        [ConfigurationProperty(DefaultValue = true, Name = "useImprovedZoom")]
        public bool UseImprovedZoom { get; set; }

        /// <summary>
        /// Constructor
        /// </summary>
        public VideoFeaturesConfigurationSection()
        {
        }
    }
}
