using Lantedor.Configuration;
using Lantedor.Configuration.Core;
using Lantedor.Platform.Common;

namespace Lantedor.Media.Common
{
    #region AvCodec4GConfig
    [ConfigurationClass(DefaultName = "AvCodec4")]
    public sealed class AvCodec4GConfig
    {
        /// <summary>
        /// Resolves the section on every read, so a settings change reaches later reads without a
        /// restart; per the warning below, such a change during a live stream is what crashes the
        /// player.
        /// </summary>
        public static AvCodec4GConfig Default => s_sectionContainer.Section;

        /// <summary>
        /// Gets or sets whether AV1 codec is using AV1ConfigurationRecord as media initialization data.
        /// </summary>
        /// <remarks>WARNING:  THERE ARE NO LEGACY CHECKS! Changing the flag in the 
        ///         middle of the live stream will cause the player to crash.</remarks>
        [ConfigurationProperty(DefaultValue = true)]
        public bool IsEnabled { get; set; }

        private static readonly SectionContainer<AvCodec4GConfig> s_sectionContainer =
            GlobalConfigurationManager.Instance.GetSectionContainer<AvCodec4GConfig>("GeneralSettings");
    }

    /// <summary>
    /// Replaces usage of <see cref="AvCodec4GConfig"/> to get <see cref="AvCodec4GConfig.IsEnabled"/> property value.
    /// </summary>
    public class AvCodec4: IFeatureFlag
    {
        /// <summary>
        /// Delegates on each access instead of caching, so callers through IFeatureFlag always see
        /// the current configured value.
        /// </summary>
        public bool IsEnabled => AvCodec4GConfig.Default.IsEnabled;
        
        /// <summary>
        /// Private constructor keeps FeatureFlag as the only instance.
        /// </summary>
        private AvCodec4() { }

        /// <summary>
        /// Public mutable static field, so any code can swap this instance.
        /// </summary>
        public static IFeatureFlag FeatureFlag = new AvCodec4();
    }
    
    #endregion

    public interface IFeatureFlag
    {
        bool IsEnabled { get; }
    }
}
