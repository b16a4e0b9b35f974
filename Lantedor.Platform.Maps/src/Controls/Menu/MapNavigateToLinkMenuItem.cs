namespace Lantedor.Platform.Maps.Controls.Menu;

using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Lantedor.Platform.Interfaces.Maps;
using Lantedor.Sentinel.Common.Enumerations;
using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Windows.Data.Converters;
using Lantedor.Synergis.Windows.Data;

/// <summary>
/// A menu item to open map view on a map object.
/// </summary>
internal sealed class MapNavigateToLinkMenuItem : MenuItem
{
    /// <summary>
    /// The id of the map that should be openned.
    /// </summary>
    private readonly Guid m_linkedEntityId;

    /// <summary>
    /// The map's instance.
    /// </summary>
    private readonly IMapInstance m_mapInstance;

    /// <summary>
    /// The proxy.
    /// </summary>
    private readonly IDatastoreProxy m_proxy;

    /// <summary>
    /// Event raised when the user clicked on the menu item and the map is about to open.
    /// </summary>
    internal EventHandler<EventArgs<Guid>> NavigateToMap;

    /// <summary>
    /// Converter for the entity name.
    /// </summary>
    private readonly WorkspaceConverter m_entityToNameConverter = new EntityToNameConverter();

    /// <summary>
    /// Converter for the entity icon.
    /// </summary>
    private readonly WorkspaceConverter m_entityToIconConverter = new EntityToIconConverter();

    /// <summary>
    /// Initializes a new instance of the <see cref="MapNavigateToLinkMenuItem"/> class.
    /// </summary>
    /// <param name="workspace">The workspace.</param>
    /// <param name="mapInstance">The map instance.</param>
    /// <param name="linkedEntity">The linked entity.</param>
    /// <exception cref="ArgumentException">Link menu item has null input paramters.</exception>
    public MapNavigateToLinkMenuItem(Lantedor.Epsilon.Common.Interfaces.Workspace.IWorkspace workspace, IMapInstance mapInstance, Guid linkedEntity)
    {
        // A null workspace or map instance and an empty id all raise the same ArgumentException,
        // not ArgumentNullException.
        if (workspace == null || mapInstance == null || linkedEntity == Guid.Empty)
        {
            throw new ArgumentException("Link menu item has null input paramters");
        }

        // This uses the plain MenuItem style. A null Application.Current throws here.
        Style = Application.Current.Resources[typeof(MenuItem)] as Style;
        m_mapInstance = mapInstance;
        m_linkedEntityId = linkedEntity;
        m_proxy = workspace.Proxy;
        // Both converters need the workspace before Convert is called below.
        m_entityToNameConverter.Initialize(workspace);
        m_entityToIconConverter.Initialize(workspace);

        // If the converter returns something other than a string, the cast gives null and
        // string.Format inserts an empty name.
        Header = string.Format(TLanguage.GetString(12130), m_entityToNameConverter.Convert(linkedEntity, null, null, null) as string);
        // A non-ImageSource result leaves the icon image empty.
        Icon = new Image
        {
            Source = m_entityToIconConverter.Convert(linkedEntity, null, null, null) as ImageSource,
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
        // The item does not open the map itself. A subscriber to NavigateToMap must do it.
        this.OnNavigateToMap(this.m_linkedEntityId);
    }

    /// <summary>
    /// Called when [navigate to map].
    /// </summary>
    /// <param name="mapId">The map identifier.</param>
    private void OnNavigateToMap(Guid mapId)
    {
        // NavigateToMap is a plain delegate field, so assigning it replaces any earlier handler.
        // When it is null, the click has no effect.
        this.NavigateToMap?.Invoke(this, new EventArgs<Guid>(mapId));
    }
}
