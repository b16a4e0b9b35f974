namespace Lantedor.Platform.Maps.Controls.Menu;

using System.Windows;
using System.Windows.Controls;
using Lantedor.Interop.PInvoke;
using Lantedor.Platform.Interfaces.Maps;
using Lantedor.Sentinel.Common.Enumerations;
using Lantedor.Sentinel.Resources;
using Images = Lantedor.Sentinel.Common.Enumerations.Images;

/// <summary>
/// A menu item to toggle from multimonitor.
/// </summary>
internal sealed class MultiMonitorMenuItem : MenuItem
{
    /// <summary>
    /// Map Page.
    /// </summary>
    private readonly IMapPage m_mapPage;

    /// <summary>
    /// Initializes static members of the <see cref="MultiMonitorMenuItem" /> class.
    /// </summary>
    static MultiMonitorMenuItem()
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
                var newStyle = new Style(typeof(MultiMonitorMenuItem), baseStyle);
                Application.Current.Resources.Add(typeof(MultiMonitorMenuItem), newStyle);
            }
        }
        catch
        {
            // Application.Current may not be defined.
        }
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="MultiMonitorMenuItem" /> class.
    /// </summary>
    /// <param name="mapPage">Map Page.</param>
    public MultiMonitorMenuItem(IMapPage mapPage)
    {
        this.m_mapPage = mapPage;
        // Refreshing at construction sets visibility and header before the menu is first shown.
        Refresh();
    }

    /// <summary>
    /// Refresh this instance.
    /// </summary>
    public void Refresh()
    {
        if (m_mapPage != null)
        {
            // With one monitor the item is hidden and the method returns early, so Header and Icon
            // stay as they were.
            if (WindowsAPI.GetMonitorCount() == 1)
            {
                this.Visibility = Visibility.Collapsed;
                return;
            }

            // The icon shows the mode a click switches to.
            if (m_mapPage.IsMultiMonitor)
            {
                this.Header = TLanguage.GetString(12123);
                this.Icon = ImageProvider.GetImageWPF(Images.SmallImage.SingleMonitor);
            }
            else
            {
                this.Header = TLanguage.GetString(12124);
                this.Icon = ImageProvider.GetImageWPF(Images.SmallImage.MultiMonitor);
            }

            // This restores visibility if an earlier Refresh hid the item and more monitors are
            // now present.
            this.Visibility = Visibility.Visible;
        }
        else
        {
            this.Visibility = Visibility.Collapsed;
        }
    }

    /// <summary>
    /// Occurs when a menu item is activated through the keyboard or mouse.
    /// </summary>
    protected override void OnClick()
    {
        base.OnClick();
        if (m_mapPage != null)
        {
            // The header is not updated here; Refresh must run for it to match the new mode.
            m_mapPage.IsMultiMonitor = !m_mapPage.IsMultiMonitor;
        }
    }
}
