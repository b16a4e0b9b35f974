using Lantedor.Configuration;
using Lantedor.ComponentModel;

namespace Lantedor.Synergis.Tiles;

/// <summary>
/// Allows to configure
/// </summary>
[ConfigurationClass(DefaultName = "TileLayout")]
public class TileLayoutConfiguration : NotifyPropertyObject  {

    /// <summary>
    /// Keep last time for video seek
    /// </summary>
    public const bool KeepLastVideoSeekTimeValue = false;

    /// <summary>
    /// Gets/Sets if awe should remember the last seek time of video
    /// Default value is false;
    /// </summary>
    [ConfigurationProperty(DefaultValue = KeepLastVideoSeekTimeValue, IsRequired = false)]
    public bool KeepLastVideoSeekTime { get; set; }

}
