namespace Lantedor.Platform.Maps.Controls.Menu;

using System;
using System.Windows;
using System.Windows.Controls;
using Lantedor.Platform.Interfaces.Maps;
using Lantedor.Sentinel.Common.Enumerations;
using Lantedor.Sentinel.Resources;
using Images = Lantedor.Sentinel.Common.Enumerations.Images;

/// <summary>
/// A menu item allowing to customize the MiniMap.
/// </summary>
public class MiniMapStateMenuItem : MenuItem
{
    /// <summary>
    /// This event is raised when the Visbility property has changed.
    /// </summary>
    private event EventHandler MiniMapVisibilityChanged;

    /// <summary>
    /// The Map Page.
    /// </summary>
    private IMapPage m_mapPage;

    /// <summary>
    /// The Map Mini or tooltip map.
    /// </summary>
    private IMiniMap m_miniMap;

    /// <summary>
    /// Initializes static members of the <see cref="MiniMapStateMenuItem"/> class.
    /// </summary>
    static MiniMapStateMenuItem()
    {
        // Create an implicit style for LayerMenuItem (with piano glass look).
        // WPF doesn't allow to inferit ControlTemplate so you have to do this trick
        try
        {
            // If no WPF Application exists, Application.Current is null and this throws; the catch
            // keeps type initialization from failing. A missing key gives null.
            var baseStyle = Application.Current.Resources["PianoGlassMenuItem"] as Style;
            if (baseStyle != null)
            {
                // Basing the style on the piano glass style keeps its template while targeting
                // this derived type.
                var newStyle = new Style(typeof(MiniMapStateMenuItem), baseStyle);
                // Keying by the type makes this the implicit style for every instance. Add throws
                // if the key already exists, and the catch swallows that.
                Application.Current.Resources.Add(typeof(MiniMapStateMenuItem), newStyle);
            }
        }
        catch
        {
            // Application.Current may not be defined.
        }
    }

    /// <summary>
    /// Occurs when a menu item is activated through the keyboard or mouse.
    /// </summary>
    protected override void OnClick()
    {
        base.OnClick();
        // The map page takes priority. When it is null, m_miniMap must be set or the next branch
        // throws.
        if (m_mapPage != null)
        {
            m_mapPage.IsMiniMapEnabled = !m_mapPage.IsMiniMapEnabled;
        }
        else
        {
            m_miniMap.ToggleVisibility();
        }

        // Raised after the toggle, so handlers see the new state. The header is not recomputed
        // here; Refresh must run for it to follow.
        MiniMapVisibilityChanged?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>
    /// Initializes this object with a map page or a mini map.
    /// If the map page is defined, it will be used as prority over the miniMap.
    /// If map page is null, the miniMap will be used.
    /// </summary>
    /// <param name="mapPage">The map page.</param>
    /// <param name="miniMap">The mini map.</param>
    /// <param name="miniMapVisibilityChanged">The event that trigger when state changed.</param>
    public void Initialize(IMapPage mapPage, IMiniMap miniMap, EventHandler miniMapVisibilityChanged)
    {
        m_mapPage = mapPage;
        m_miniMap = miniMap;
        MiniMapVisibilityChanged = miniMapVisibilityChanged;
        // Refresh reads m_miniMap unconditionally, so miniMap must be non-null even when a map
        // page is given.
        this.Refresh();
    }

    /// <summary>
    /// Refresh this instance.
    /// </summary>
    public void Refresh()
    {
        this.IsEnabled = true;
        this.Header = m_miniMap.Visibility == MiniMapState.Visible ? TLanguage.GetString(17017) : TLanguage.GetString(17016);
        // A fully visible or too small map overrides the show or hide header and disables the
        // item.
        if (m_miniMap.IsMapFullyVisible || m_miniMap.IsMapTooSmall)
        {
            this.Header = TLanguage.GetString(17029);
            this.IsEnabled = false;
        }

        this.Icon = ImageProvider.GetImageWPF(Images.SmallImage.Minimap);
    }
}
