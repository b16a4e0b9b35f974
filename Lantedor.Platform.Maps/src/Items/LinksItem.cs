/*
 * A map item that holds link URIs, resolves them to entity guids, and reacts to clicks on the map.
 * A click either moves the map instance to one linked entity's map, or opens a popup LinksBox
 * listing several entities or the floors of an area. Changes to the Links collection refresh the
 * tooltip, while invalidation and alarm changes from map monitoring reinitialize the popup's
 * entries. The popup is built on first use and then reused, and its click and visibility events
 * drive navigation and IsLinksBoxOpen. Initialize subscribes to monitoring and Dispose
 * unsubscribes.
 */
using IDependencyPropertyContainer = Lantedor.Synergis.Common.Interfaces.Export.IDependencyPropertyContainer;
using Lantedor.Directory.Proxy.Helpers;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Geometry;
using Lantedor.Platform.Interfaces.Maps;
using Lantedor.Platform.Maps.Controls;
using Lantedor.Platform.Maps.Helpers;
using Lantedor.Platform.Maps.MapObjects;
using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Workspace.Options;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace Lantedor.Platform.Maps.Items;
using IMapObject = Lantedor.Platform.Interfaces.Maps.IMapObject;

/// <summary>
/// Represents a links item on a map.
/// </summary>
public abstract class LinksItem : IdentityItem, ILinksItem
{
    /// <summary>
    /// Popup LinksBox assigned only by EnsureContentBuilt, then kept and refreshed in place by
    /// UpdateLinkBox.
    /// </summary>
    private FrameworkElement m_popupContent;

    /// <summary>
    /// Gets a value indicating whether the links box is open.
    /// </summary>
    /// <value><c>true</c> if the links box is open; otherwise, <c>false</c>.</value>
    public bool IsLinksBoxOpen { get; protected set; }

    /// <summary>
    /// Gets or sets a collection of links associated with the object, represented as a collection of URIs.
    /// </summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    public ObservableCollection<Uri> Links { get; set; }

    /// <summary>
    /// Gets a value indicating whether this instance supports links.
    /// </summary>
    /// <value><c>true</c> if this instance supports links; otherwise, <c>false</c>.</value>
    public virtual bool SupportsLinks => true;

    /// <summary>
    /// Initializes a new instance of the <see cref="LinksItem"/> class.
    /// </summary>
    /// <param name="mapObject">The map object.</param>
    protected LinksItem(MOLink mapObject) : base(mapObject)
    {
        // When the map object has links, the item shares that same collection instance, so edits
        // here are visible through the map object too; otherwise it starts empty.
        Links = mapObject?.Links != null ? mapObject.Links : [];
        // The tooltip is computed only when this collection changes, not at construction.
        Links.CollectionChanged += OnLinksChanged;
    }

    /// <inheritdoc/>
    protected override void Dispose(bool disposing)
    {
        // Removes the alarm handler added in Initialize so monitoring no longer calls
        // UpdateLinkBox on a disposed item.
        UnsubscribeMapMonitoring();

        base.Dispose(disposing);

        if (disposing && Links != null)
        {
            Links.CollectionChanged -= OnLinksChanged;
        }
    }

    /// <inheritdoc/>
    protected override void FillMapObject(IMapObject obj)
    {
        base.FillMapObject(obj);

        if (obj is MOLink link)
        {
            // Writes back the collection reference, not a copy.
            link.Links = Links;
        }
    }

    /// <inheritdoc/>
    protected override bool HandleMouseLeave()
    {
        // Undoes the hand cursor set in OnPreviewMouseMove.
        Cursor = Cursors.Arrow;
        return true;
    }

    private void OnActiveAlarmsChanged(object sender, EventArgs e)
    {
        UpdateLinkBox();
    }

    /// <inheritdoc/>
    protected override void OnPreviewMouseMove(MouseEventArgs e)
    {
        // Otherwise the cursor is left as it was, which HandleMouseLeave has reset to the arrow.
        if (IsInDesignerMode || Links.Count > 0)
        {
            Cursor = Cursors.Hand;
        }

        base.OnPreviewMouseMove(e);
    }

    private void OnLinksChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
        // Cleared first so designer mode, an empty list, or an unresolved single entity all end
        // with no tooltip.
        ToolTip = null;

        if (!IsInDesignerMode)
        {
            if (Links != null && Links.Count > 0)
            {
                if (Links.Count > 1)
                {
                    // Several links get a generic text; a single resolved link gets a text
                    // formatted with that entity's name.
                    ToolTip = TLanguage.GetString(12129);
                }
                else if (Proxy != null)
                {
                    var entity = Proxy.EntityManager.GetEntity<IBOSupportMaps>(MapItem.ExtractEntityGuid(Links[0]));
                    if (entity != null)
                    {
                        ToolTip = string.Format(TLanguage.GetString(12130), entity.Name);
                    }
                }
            }
        }
    }

    private void OnLinksBoxCloseRequested(object sender, DependencyPropertyChangedEventArgs e)
    {
        // The box is closed when its bubble hides it (close button, auto-hide or another content).
        if ((bool)e.NewValue || !IsLinksBoxOpen)
        {
            return;
        }

        IsLinksBoxOpen = false;

        HideNotification();

        // Restores alarm notifications now that the box no longer occupies the display.
        MapHost?.Monitoring?.UpdateAlarmsNotifications();
    }

    private void OnLinksBoxEntityClicked(object sender, EventArgs e)
    {
        if ((sender as LinksBox) is { } linksBox)
        {
            var selectedEntity = linksBox.SelectedEntity;

            // Any click marks the box closed, even when no navigation follows.
            IsLinksBoxOpen = false;

            if (Workspace != null && linksBox.EntityItems.Count > 0 && selectedEntity != Guid.Empty)
            {
                HideNotification();

                var destinationMapObject = Proxy.EntityManager.GetEntity<IBOSupportMaps>(selectedEntity);
                // Uses the map of the selected entity when it has one; otherwise the selected guid
                // itself is looked up as a map.
                var destinationMap = Proxy.EntityManager.GetEntity<IBOMap>(destinationMapObject?.Map ?? selectedEntity);
                var mapId = MapsHelper.GetMapId(Proxy, MapInstance.MapId);
                // Navigates only to a different map; when the destination is the current map,
                // notifications are refreshed instead.
                if (destinationMap != null && destinationMap.EntityGuid != mapId)
                {
                    //On map navigation, update flag to force it to the top.
                    MapHost.RequestedNavigationFromMapItem = true;
                    MapInstance.MapId = destinationMap.EntityGuid;
                }
                else
                {
                    MapHost.Monitoring.UpdateAlarmsNotifications();
                }
            }
        }
    }

    /// <inheritdoc/>
    public override void Initialize(IWorkspace workspace, IMapInstance mapInstance)
    {
        base.Initialize(workspace, mapInstance);

        // Runs after base initialization; if MapHost or its Monitoring is null here, no
        // subscription is made and alarm changes won't refresh the box.
        SubscribeMapMonitoring();
    }

    private void EnsureContentBuilt(IReadOnlyCollection<Guid> entities)
    {
        // Builds only once; later calls with other entities leave the existing box and its entries
        // untouched until UpdateLinkBox reinitializes it.
        if (m_popupContent == null && !IsInDesignerMode && entities.Any() && MapHost != null)
        {
            var linksBox = new LinksBox();
            if (CanDisplayAlarmsLinks())
            {
                // With the alarms option on, each guid is paired with its current alarm count from
                // monitoring.
                linksBox.Initialize(Workspace, entities.ToDictionary(entity => entity, entity => MapHost.Monitoring.GetAlarmCount(entity)));
            }
            else
            {
                linksBox.Initialize(Workspace, entities);
            }

            linksBox.EntityClicked += OnLinksBoxEntityClicked;
            // A change in the box's visibility serves as its close signal.
            linksBox.IsVisibleChanged += OnLinksBoxCloseRequested;

            m_popupContent = linksBox;
        }
    }

    /// <inheritdoc/>
    protected override bool HandleSingleClick()
    {
        var handled = base.HandleSingleClick();

        if (MapHost != null)
        {
            // GetLinks also adds the item's own area, so one link URI on an area item counts as
            // two entries and opens the box instead of navigating.
            var links = GetLinks();
            var floors = GetFloors();
            var navigatedByLinks = false;

            // A single entry navigates directly, following the same destination rule as a click in
            // the box.
            if (links.Count == 1)
            {
                var entity = links.First();

                //just redirect to the appropriate map.
                var destinationMapObject = Proxy.EntityManager.GetEntity<IBOSupportMaps>(entity);
                var destinationMap = Proxy.EntityManager.GetEntity<IBOMap>(destinationMapObject?.Map ?? entity);
                var mapId = MapsHelper.GetMapId(Proxy, MapInstance.MapId);
                if (destinationMap != null && destinationMap.EntityGuid != mapId)
                {
                    //On map navigation, update flag to force it to the top.
                    MapHost.RequestedNavigationFromMapItem = true;

                    MapInstance.MapId = destinationMap.EntityGuid;

                    navigatedByLinks = true;
                }

                handled = true;
            }
            else if (links.Count > 1)
            {
                // Several entries open the popup; navigatedByLinks also blocks the floor fallback
                // below.
                IsLinksBoxOpen = true;
                navigatedByLinks = true;
                if (MapHost != null)
                {
                    EnsureContentBuilt(links);

                    if (m_popupContent != null)
                    {
                        MapHost.DisplayContent(this, m_popupContent, null, true, true, true);
                        m_popupContent.Focus();
                    }
                }

                handled = true;
            }

            // Floors are considered only when links neither navigated nor opened the box.
            if (!navigatedByLinks && floors.Count > 0)
            {
                var entity = Proxy.EntityManager.GetEntity<IBOSupportMaps>(EntityId);
                if (entity != null)
                {
                    var map = Proxy.EntityManager.GetEntity<IBOMap>(entity.Map);
                    // The floor list is shown only when the item's own entity has no map of its
                    // own.
                    if (map == null)
                    {
                        IsLinksBoxOpen = true;
                        EnsureContentBuilt(floors);

                        if (m_popupContent != null)
                        {
                            MapHost.DisplayContent(this, m_popupContent, null, true, true, true);
                            m_popupContent.Focus();
                            handled = true;
                        }
                    }
                }
                else
                {
                    handled = false;
                }
            }
            else
            {
                handled = false;
            }
        }

        return handled;
    }

    /// <inheritdoc/>
    protected override bool HandleMouseEnter()
    {
        var identityItem = this as IIdentityItem;

        // Hover notifications need monitoring mode and a closed links box, so they never replace
        // an open box.
        if (MapHost != null && MapHost.IsMonitoring && identityItem != null && !IsLinksBoxOpen)
        {
            MapHost.DisplayNotification(this, identityItem.EntityId);
            return true;
        }

        return false;
    }

    /// <inheritdoc/>
    protected override void OnInvalidated(MapObjectValidFlags flags, bool isLocalUpdate)
    {
        base.OnInvalidated(flags, isLocalUpdate);

        // Each invalidation resyncs Links and the popup with the current map object.
        UpdateLinkBox();
    }

    /// <inheritdoc/>
    double IMapObjectView.ActualHeight => ActualHeight;

    /// <inheritdoc/>
    double IMapObjectView.ActualWidth => ActualWidth;

    /// <inheritdoc/>
    Visibility IMapObjectView.Visibility { get => Visibility; set => Visibility = value; }

    private bool CanDisplayAlarmsLinks()
    {
        // True only when the workspace has a "Map" options extension whose "MapDisplayAlarmsLinks"
        // value is set and true; any missing step yields false.
        return ((Lantedor.Workspace.IWorkspace)Workspace)?.Options["Map"] is { } extension
            && ((IDependencyPropertyContainer)extension)["MapDisplayAlarmsLinks"] is { } prop
            && (bool)prop;
    }

    /// <summary>
    /// Gets the floors.
    /// </summary>
    protected IReadOnlyCollection<Guid> GetFloors()
    {
        List<Guid> retVal = [];

        // Only an area entity has floors; any other entity returns an empty list.
        if (Proxy.EntityManager.GetEntity<IBOArea>(EntityId) is { } area)
        {
            // Children are prefetched in bulk before each one is fetched individually.
            PrefetchHelper.PrefetchEntitiesStandard(Workspace.Proxy, area.HierarchicalChildren);
            var floors = area.HierarchicalChildren.Select(floor => Workspace.Proxy.EntityManager.GetEntity<IBOArea>(floor)).Where(f => f != null).ToList();
            if (floors.Any())
            {
                var floorMapIds = floors.Select(f => f.Map).ToList();
                if (floorMapIds.Any())
                {
                    PrefetchHelper.PrefetchEntitiesStandard(Workspace.Proxy, floorMapIds);
                    // Maps are ordered by descending OrderPosition of their first FloorInfo entry,
                    // so positions 3, 1, 2 yield the areas of 3, 2, 1; maps without a value sort
                    // last.
                    var floorMaps = floorMapIds.Select(map => Workspace.Proxy.EntityManager.GetEntity<IBOMap>(map))
                        .OrderByDescending(f => f?.FloorInfo?.FirstOrDefault().Value?.OrderPosition).Where(f => f != null)
                        .Select(m => m.AssociatedArea).ToList();
                    retVal.AddRange(floorMaps);
                }
            }
        }
        return retVal;
    }

    /// <summary>
    /// Gets the links.
    /// </summary>
    protected IReadOnlyCollection<Guid> GetLinks()
    {
        List<Guid> links = [];

        // Deduplicates by extracted guid: URIs A, A and B, on an item whose entity is area C, give
        // [A, B, C].
        foreach (var link in Links)
        {
            var guid = MapItem.ExtractEntityGuid(link);
            if (!links.Contains(guid))
            {
                links.Add(guid);
            }
        }

        var entity = Proxy.EntityManager.GetEntity<IBOArea>(EntityId);
        // The item's own area is appended unless a link already points to it.
        if (entity != null && !links.Contains(entity.EntityGuid))
        {
            links.Add(entity.EntityGuid);
        }

        return links;
    }

    private void UpdateLinkBox()
    {
        if (MapObject is MOLink linksObject)
        {
            // Links is replaced by the map object's collection (or an empty one) and the
            // CollectionChanged handler moves with it, so tooltip updates follow the shown collection.
            if (Links != null)
            {
                Links.CollectionChanged -= OnLinksChanged;
            }
            Links = linksObject.Links ?? [];
            Links.CollectionChanged += OnLinksChanged;

            if (m_popupContent is LinksBox box)
            {
                var entities = GetLinks();
                // Floors are listed only when there are no links and the item's entity is not an
                // area.
                entities = entities.Any() ? entities : GetFloors();

                if (CanDisplayAlarmsLinks())
                {
                    box.Initialize(Workspace, entities.ToDictionary(entity => entity, entity => MapHost.Monitoring.GetAlarmCount(entity)));
                }
                else
                {
                    box.Initialize(Workspace, entities);
                }

                // With nothing to show, the open notification is hidden.
                if (box.EntityItems.Count == 0)
                {
                    HideNotification();
                }
            }
        }
    }

    private void SubscribeMapMonitoring()
    {
        // MapHost is resolved at call time, so subscribe and unsubscribe each use the monitoring
        // current at that moment.
        var mapMonitoring = MapHost?.Monitoring;
        if (mapMonitoring != null)
        {
            mapMonitoring.ActiveAlarmsChanged += OnActiveAlarmsChanged;
        }
    }

    private void UnsubscribeMapMonitoring()
    {
        var mapMonitoring = MapHost?.Monitoring;
        if (mapMonitoring != null)
        {
            mapMonitoring.ActiveAlarmsChanged -= OnActiveAlarmsChanged;
        }
    }
}
