namespace Lantedor.Platform.Maps.Controls.Menu;

using System.Windows;
using System.Windows.Controls;
using Lantedor.Sentinel.Common.Enumerations;
using Lantedor.Sentinel.Resources;
using Images = Lantedor.Sentinel.Common.Enumerations.Images;

/// <summary>
/// A layer menu item that supports Piano Glass appearance.
/// </summary>
internal sealed class AdvancedSettingsMenuItem : MenuItem
{
    /// <summary>
    /// Map Host.
    /// </summary>
    private readonly MapHost m_mapHost;

    /// <summary>
    /// Initializes static members of the <see cref="AdvancedSettingsMenuItem" /> class.
    /// </summary>
    static AdvancedSettingsMenuItem()
    {
        // Create an implicit style for LayerMenuItem (with piano glass look).
        // WPF doesn't allow to inferit ControlTemplate so you have to do this trick
        try
        {
            // Same implicit style setup as the other menu items. A missing Application or resource
            // leaves the default look.
            var baseStyle = Application.Current.Resources["PianoGlassMenuItem"] as Style;
            if (baseStyle != null)
            {
                var newStyle = new Style(typeof(AdvancedSettingsMenuItem), baseStyle);
                Application.Current.Resources.Add(typeof(AdvancedSettingsMenuItem), newStyle);
            }
        }
        catch
        {
            // Application.Current may not be defined.
        }
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="AdvancedSettingsMenuItem" /> class.
    /// </summary>
    /// <param name="mapHost">Map Host.</param>
    public AdvancedSettingsMenuItem(MapHost mapHost)
    {
        // mapHost is not checked here. A null host only fails on click.
        this.m_mapHost = mapHost;
        this.Header = TLanguage.GetString(5402);
        this.Icon = ImageProvider.GetImageWPF(Images.SmallImage.Settings);
    }

    /// <summary>
    /// Occurs when a menu item is activated through the keyboard or mouse.
    /// </summary>
    protected override void OnClick()
    {
        base.OnClick();
        // base.OnClick raises Click and runs any Command before the dialog opens.
        this.m_mapHost.ShowAdvancedSettingsDialog();
    }
}
