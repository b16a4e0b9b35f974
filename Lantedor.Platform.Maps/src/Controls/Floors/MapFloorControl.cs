namespace Lantedor.Platform.Maps.Controls.Floors;

using System;
using System.Linq;
using System.Windows.Controls;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Platform.Interfaces.Maps;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;

/// <summary>
/// The floor selector of a map: it lists the floors of the area the shown map is a floor of and asks
/// for another floor's map when the user picks one.
/// </summary>
public class MapFloorControl : Control
{
    private IWorkspace m_workspace;
    private Guid m_currentMap;

    /// <summary>Raised with the id of the map of the floor the user picked.</summary>
    public event EventHandler<Guid> ChangeFloorRequested;

    /// <summary>Gets the monitoring of the map the control belongs to.</summary>
    public IMapMonitoring Monitoring { get; private set; }

    /// <summary>Gets whether the control is shown in a designer.</summary>
    public bool IsInDesigner { get; private set; }

    /// <summary>Gets the map the floors of the current map hang from (its parent), or <see cref="Guid.Empty"/>.</summary>
    public Guid ParentId { get; private set; }

    /// <summary>Gets the area whose floors are listed, or <see cref="Guid.Empty"/> when the map is no floor.</summary>
    public Guid CurrentFloorsArea { get; private set; }

    /// <summary>Gets or sets the map shown; setting it finds the area it is a floor of.</summary>
    public Guid CurrentMap
    {
        get => m_currentMap;
        set
        {
            m_currentMap = value;
            var map = m_workspace?.Proxy?.EntityManager.GetEntity<IBOMap>(value);
            var area = map?.FloorInfo?.Keys.FirstOrDefault() ?? Guid.Empty;
            CurrentFloorsArea = area;
            ParentId = area;
        }
    }

    public void Initialize(IWorkspace workspace, IMapMonitoring monitoring, bool isInDesigner)
    {
        m_workspace = workspace;
        Monitoring = monitoring;
        IsInDesigner = isInDesigner;
    }

    /// <summary>Asks for the map of that floor to be shown.</summary>
    public void RequestFloor(Guid mapId)
    {
        ChangeFloorRequested?.Invoke(this, mapId);
    }
}
