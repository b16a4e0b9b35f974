using Lantedor.Configuration;
using System.Linq;

namespace Lantedor.Media.Common
{
    /// <summary>
    /// Configurations for PlaySpeed
    /// </summary>
    [ConfigurationClass(DefaultName = "mediaPlayer")]
    public class PlaySpeedConfiguration
    {
        /// <summary>
        /// Playback faster than this speed will trigger a switch from all frames to key frames only in the decoder level
        /// </summary>
        private int m_switchToKeyFrameSpeed;
        /// <summary>
        /// When decode from key frames only, this is the target frame rate that we will try to achieve
        /// </summary>
        private int m_keyFrameOnlyTargetFrameRate;
        /// <summary>
        /// Default configurations for Play Speed
        /// </summary>
        public static PlaySpeedConfiguration Default { get; } = GlobalConfigurationManager.GetConfigurationSection<PlaySpeedConfiguration>("GeneralSettings");

        /// <summary>
        /// Playback faster than this speed will trigger a switch from all frames to key frames only in the decoder level
        /// </summary>
        [ConfigurationProperty(DefaultValue = 6, Name = "SwitchToKeyFrameSpeed")]
        public int SwitchToKeyFrameSpeed
        {
            get
            {
                return m_switchToKeyFrameSpeed;
            }
            set
            {
                // Clamped to 1..100, so a configured 0 becomes 1 and 500 becomes 100.
                m_switchToKeyFrameSpeed = value < 1 ? 1 : (value > 100 ? 100 : value);
            }
        }

        /// <summary>
        /// Target frame rate while decoding key frames only, defaulting to 3 frames per second.
        /// </summary>
        [ConfigurationProperty(DefaultValue = 3, Name = "KeyFrameOnlyFPS")]
        public int KeyFrameOnlyTargetFrameRate
        {
            get
            {
                return m_keyFrameOnlyTargetFrameRate;
            }
            set
            {
                // Clamped to 1..120; a configured 0 becomes 1, keeping a target rate above zero.
                m_keyFrameOnlyTargetFrameRate = value < 1 ? 1 : (value > 120 ? 120 : value);
            }
        }
    }
}
