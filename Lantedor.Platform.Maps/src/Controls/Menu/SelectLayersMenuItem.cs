namespace Lantedor.Platform.Maps.Controls.Menu;

using System.Windows;
using System.Windows.Controls;
using Lantedor.Sentinel.Common.Enumerations;
using Lantedor.Sentinel.Resources;
using Images = Lantedor.Sentinel.Common.Enumerations.Images;

/// <summary>
/// A layer menu item that supports Piano Glass appearance.
/// </summary>
internal sealed class SelectLayersMenuItem : MenuItem
{
    /// <summary>
    /// Map Host.
    /// </summary>
    private readonly MapHost m_mapHost;

    /// <summary>
    /// Initializes static members of the <see cref="SelectLayersMenuItem" /> class.
    /// </summary>
    static SelectLayersMenuItem()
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
                var newStyle = new Style(typeof(SelectLayersMenuItem), baseStyle);
                Application.Current.Resources.Add(typeof(SelectLayersMenuItem), newStyle);
            }
        }
        catch
        {
            // Application.Current may not be defined.
        }
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="SelectLayersMenuItem" /> class.
    /// </summary>
    /// <param name="mapHost">Map Host.</param>
    public SelectLayersMenuItem(MapHost mapHost)
    {
        // mapHost is not checked here. A null host only fails on click.
        this.m_mapHost = mapHost;
        this.Header = TLanguage.GetString(12125);
        this.Icon = ImageProvider.GetImageWPF(Images.SmallImage.Layers);
    }

    /// <summary>
    /// Occurs when a menu item is activated through the keyboard or mouse.
    /// </summary>
    protected override void OnClick()
    {
        base.OnClick();
        // base.OnClick raises Click and runs any Command before the dialog opens.
        this.m_mapHost.ShowSelectLayersDialog();
    }
}
