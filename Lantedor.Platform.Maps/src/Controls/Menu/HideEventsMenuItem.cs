namespace Lantedor.Platform.Maps.Controls.Menu;

using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Lantedor.Platform.Interfaces.Maps;
using Lantedor.Sentinel.Common.Enumerations;
using Lantedor.Sentinel.Resources;
using Images = Lantedor.Sentinel.Common.Enumerations.Images;

/// <summary>
/// A menu item to hide the events on a map object.
/// </summary>
internal sealed class HideEventsMenuItem : MenuItem
{
    /// <summary>
    /// The map host.
    /// </summary>
    private readonly IMapHost m_mapHost;

    /// <summary>
    /// The map view.
    /// </summary>
    private readonly IMapObjectView m_view;

    /// <summary>
    /// The entity id.
    /// </summary>
    private readonly Guid m_entityId;

    /// <summary>
    /// Initializes a new instance of the <see cref="HideEventsMenuItem"/> class.
    /// </summary>
    /// <param name="mapHost">The map host.</param>
    /// <param name="view">The map view.</param>
    /// <param name="entityId">The entity id.</param>
    public HideEventsMenuItem(IMapHost mapHost, IMapObjectView view, Guid entityId)
    {
        // Unlike the piano glass items, this takes the plain MenuItem style. A missing key gives
        // null and the default look, but a null Application.Current throws.
        Style = Application.Current.Resources[typeof(MenuItem)] as Style;
        m_mapHost = mapHost;
        m_view = view;
        m_entityId = entityId;

        // The header and icon reflect the state at construction only.
        var isHidden = mapHost.AreEventsHidden(view);

        Header = isHidden ? TLanguage.GetString(12340) : TLanguage.GetString(12128);
        Icon = new Image
        {
            Source = (ImageSource)ImageProvider.GetImageSource(isHidden ? Images.SmallImage.Event : Images.SmallImage.EventOffWhite),
            Width = 16,
            Stretch = Stretch.None
        };
    }

    /// <summary>
    /// Occurs when a menu item is activated through the keyboard or mouse.
    /// </summary>
    protected override void OnClick()
    {
        base.OnClick();
        // With an empty entity id or no active monitoring, a click does nothing even though the
        // item is shown.
        if (m_entityId != Guid.Empty && m_mapHost.IsMonitoring && m_mapHost.Monitoring != null)
        {
            // The state is re-read at click time rather than reusing the value from construction,
            // so the toggle is right even if it changed meanwhile.
            if (m_mapHost.AreEventsHidden(m_view))
            {
                m_mapHost.ShowEvents(m_view);
            }
            else
            {
                m_mapHost.HideEvents(m_view);
            }
        }
    }
}
