using Lantedor.Configuration;
using Lantedor.Synergis.Windows.Data.FeatureManager;

namespace Lantedor.Synergis.Tiles;

/// <summary>
/// Configuration for the tile plugin.
/// </summary>
[ConfigurationClass(DefaultName = "tilePlugins")]
public sealed class TilePluginConfiguration
{
    /// <summary>
    /// Holds the configured value; read through IsExternalProcessEnabled, which may override it.
    /// </summary>
    private bool m_isExternalProcessEnabled;
    private bool m_supportOutOfProcessIme;

    /// <summary>
    /// Gets the current tile plugins configuration.
    /// </summary>
    /// <value>Current tile plugins configuration.</value>
    public static TilePluginConfiguration Current { get; private set; }

    /// <summary>
    /// Gets or sets a value indicating whether external process is enabled.
    /// </summary>
    /// <value>Used to run certain tiles in an external process.</value>
    [ConfigurationProperty(Name = "outOfProcess", DefaultValue = true)]
    public bool IsExternalProcessEnabled
    {
        get
        {
            // Never enable isExternalProcessEnabled for SecurityCenterCompact
            // There is no need to check for SecurityCenterCompact for any other regkey.
            if (FeatureAvailabilityManager.IsSecurityCenterCompact)
            {
                // The compact edition overrides the stored setting, so reads return false whatever
                // was loaded or assigned.
                return false;
            }

            return m_isExternalProcessEnabled;
        }
        // The raw value is still kept under the compact edition; only the getter forces false.
        set => m_isExternalProcessEnabled = value;
    }

    /// <summary>
    /// Gets or sets a value indicating whether to support out of process IME when input is on external tile.
    /// </summary>
    /// <value>Used to support out of process IME when input is on external process.</value>
    [ConfigurationProperty(Name = "supportOutOfProcessIme", DefaultValue = false)]
    public bool SupportOutOfProcessIme
    {
        get => m_supportOutOfProcessIme;
        set => m_supportOutOfProcessIme = value;
    }

    /// <summary>
    /// Gets/Sets a value indicating whether to auto play video file
    /// Default value is true.
    /// </summary>
    [ConfigurationProperty(Name = "autoplayVideoFile", DefaultValue = true)]
    public bool AutoplayVideoFile { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether force to sequenceSync on one tile to all group
    /// </summary>
    [ConfigurationProperty(Name = "forceSequenceSyncing", DefaultValue = false)]
    public bool ForceSequenceSyncing { get; set; }

    static TilePluginConfiguration()
    {
        // The static constructor loads the section once, on first use of the type, so Current
        // keeps that value and later edits to the executable's configuration are not read again.
        Current = Lantedor.Configuration.GlobalConfigurationManager.Instance.GetExeConfigurationSection<TilePluginConfiguration>();
    }
}
