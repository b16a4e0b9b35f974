namespace Lantedor.Platform.Maps.Items
{
    using Lantedor.Epsilon.Common.Interfaces.Pages;
    using Lantedor.Epsilon.Common.Interfaces.Workspace;
    using Lantedor.Geometry;
    using Lantedor.Mapping.Interface;
    using Lantedor.Platform.Interfaces.Maps;
    using Lantedor.Platform.Maps.Controls;
    using Lantedor.Platform.Maps.MapObjects;
    using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
    using Lantedor.Synergis.Common.Interfaces.Fields;
    using Lantedor.Synergis.Routables.Events;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Media;
    using IMapObject = Lantedor.Platform.Interfaces.Maps.IMapObject;

    /// <summary>
    /// Base class of every view drawn on a map: it holds the map object it shows, its place on the
    /// map (centre coordinate and size) and the mouse handling shared by all items.
    /// </summary>
    public abstract class MapItem : Control, IMapObjectView, IDisposable
    {
        /// <summary>
        /// Identifies the <see cref="IsSelected"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty IsSelectedProperty =
            DependencyProperty.Register(nameof(IsSelected), typeof(bool), typeof(MapItem), new PropertyMetadata(false, (d, e) => ((MapItem)d).OnIsSelectedChanged()));

        /// <summary>
        /// Identifies the <see cref="ToolTipText"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ToolTipTextProperty =
            DependencyProperty.Register(nameof(ToolTipText), typeof(string), typeof(MapItem), new PropertyMetadata(string.Empty));

        /// <summary>The name of the workspace options extension holding the map options.</summary>
        protected const string MapOptionExtensionName = "Map";

        /// <summary>Set once the item's template has been applied.</summary>
        protected bool m_templateApplied;

        private readonly bool m_signalReadyOnLoad;
        private Guid m_uniqueId;
        private double m_latitude;
        private double m_longitude;
        private bool m_mouseDown;
        private Point m_mouseDownPosition;
        private bool m_dragging;
        private bool m_disposed;

        /// <summary>
        /// Initializes a new instance of the <see cref="MapItem"/> class with no map object.
        /// </summary>
        protected MapItem()
            : this(null, true)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MapItem"/> class from <paramref name="mapObject"/>.
        /// </summary>
        /// <param name="mapObject">The map object shown; null for an item not saved yet.</param>
        /// <param name="signalReadyOnLoad">If true the item is ready once loaded; otherwise once <see cref="MapReady"/> is called.</param>
        protected MapItem(MapObject mapObject, bool signalReadyOnLoad = true)
        {
            m_signalReadyOnLoad = signalReadyOnLoad;
            MapObject = mapObject;
            if (mapObject != null)
            {
                m_uniqueId = mapObject.Guid;
                m_latitude = mapObject.Latitude;
                m_longitude = mapObject.Longitude;
                RelativeWidth = mapObject.RelativeWidth;
                RelativeHeight = mapObject.RelativeHeight;
                Map = mapObject.Map;
                Proxy = mapObject.Workspace?.Proxy;
            }
            else
            {
                m_uniqueId = Guid.NewGuid();
            }

            IsInDesignerMode = DesignerProperties.GetIsInDesignMode(this);
            Loaded += (s, e) => OnLoaded();
            Init();
        }

        /// <summary>Raised once the item is ready (loaded, or told by the map).</summary>
        public event EventHandler Ready;

        /// <summary>Gets the map type id of the item.</summary>
        public abstract Guid Type { get; }

        /// <summary>Gets the layer the item is drawn on; by default the layer of its map object.</summary>
        public virtual Guid LayerId => MapObject?.LayerId ?? Guid.Empty;

        /// <summary>Gets the layer used when <see cref="LayerId"/> does not exist on the map.</summary>
        public virtual Guid LayerFallbackId => MapObject?.LayerFallbackId ?? Guid.Empty;

        /// <summary>Gets the map object the item shows (null until created or saved).</summary>
        public MapObject MapObject { get; private set; }
        Lantedor.Platform.Interfaces.Maps.IMapObject Lantedor.Platform.Interfaces.Maps.IMapObjectView.MapObject => MapObject;

        /// <summary>Gets the unique id of the shown map object.</summary>
        public Guid UniqueId => MapObject?.Guid ?? m_uniqueId;

        /// <summary>Gets or sets the id of the map the item is drawn on.</summary>
        public Guid? Map { get; set; }

        /// <summary>Gets the workspace given by <see cref="Initialize"/>.</summary>
        public IWorkspace Workspace { get; private set; }

        /// <summary>Gets or sets the datastore proxy of the workspace.</summary>
        public IDatastoreProxy Proxy { get; protected set; }

        /// <summary>Gets the map host the item is drawn on (null outside a <see cref="MapHost"/>).</summary>
        public MapHost MapHost { get; private set; }

        /// <summary>Gets the map the item is drawn on.</summary>
        public IMapInstance MapInstance { get; private set; }

        /// <summary>Gets the engine of the map the item is drawn on.</summary>
        public IMapEngine MapEngine { get; private set; }

        /// <summary>Gets whether the item runs inside a designer (no workspace services).</summary>
        public bool IsInDesignerMode { get; protected set; }

        /// <summary>Gets whether the item is ready.</summary>
        public bool IsReady { get; private set; }

        /// <summary>Gets whether the item has been disposed.</summary>
        public bool IsDisposed => m_disposed;

        /// <summary>Gets or sets the display priority; items of higher priority are drawn over others.</summary>
        public int DisplayPriority { get; set; }

        /// <summary>Gets or sets the latitude of the item's centre.</summary>
        public double Latitude
        {
            get => m_latitude;
            set
            {
                if (m_latitude != value)
                {
                    m_latitude = value;
                    OnLatitudeChanged();
                }
            }
        }

        /// <summary>Gets or sets the longitude of the item's centre.</summary>
        public double Longitude
        {
            get => m_longitude;
            set
            {
                if (m_longitude != value)
                {
                    m_longitude = value;
                    OnLongitudeChanged();
                }
            }
        }

        /// <summary>Gets or sets the height of the item in degrees of latitude.</summary>
        public double RelativeHeight { get; set; }

        /// <summary>Gets or sets the width of the item in degrees of longitude.</summary>
        public double RelativeWidth { get; set; }

        /// <summary>Gets the coordinate of the item's centre.</summary>
        public Coordinate Location => new Coordinate(Latitude, Longitude);

        /// <summary>Gets or sets whether the item is selected.</summary>
        public bool IsSelected
        {
            get => (bool)GetValue(IsSelectedProperty);
            set => SetValue(IsSelectedProperty, value);
        }

        /// <summary>Gets or sets the text of the item's tooltip.</summary>
        public string ToolTipText
        {
            get => (string)GetValue(ToolTipTextProperty);
            set => SetValue(ToolTipTextProperty, value);
        }

        /// <summary>Gets the rectangle the item asked for on its last placement, in pixels.</summary>
        public Rect DesiredPosition { get; protected set; }

        /// <summary>Gets whether the item can be edited in the designer.</summary>
        public virtual bool CanEdit => true;

        /// <summary>Gets whether the item can be rotated.</summary>
        public virtual bool CanRotate => true;

        /// <summary>Gets whether the item identifies an entity.</summary>
        public virtual bool SupportsIdentity => true;

        /// <summary>Gets whether the item keeps its pixel size whatever the zoom.</summary>
        public virtual bool IsFixedSize => true;

        /// <summary>Gets whether resizing keeps the width to height ratio.</summary>
        public virtual bool IsFixedRatio => false;

        /// <summary>Gets whether the item scales with the zoom.</summary>
        public virtual bool IsAutoScale => false;

        /// <summary>Gets whether the item can scale with the zoom.</summary>
        public virtual bool SupportsAutoScale => false;

        /// <summary>Gets whether the item can be selected.</summary>
        public virtual bool IsSelectable => true;

        /// <summary>Gets whether the item's bounds are its placement rectangle.</summary>
        public virtual bool UseDefaultBounds => true;

        /// <summary>Gets whether a resize moves the element rather than its content.</summary>
        public virtual bool ShouldResizeMoveElement => false;

        /// <summary>Gets whether hovering the item shows its notification.</summary>
        public virtual bool ShowNotificationOnMouseOver => false;

        /// <summary>Gets the type id of what the item identifies; its map type by default.</summary>
        public virtual Guid IdentityType => Type;

        /// <summary>Gets or sets whether the item's bubble is shown.</summary>
        public bool IsBubbleVisible { get; set; }

        /// <summary>Gets or sets whether the item's bubble stays open when its tile is hidden.</summary>
        public bool KeepBubbleOpen { get; set; }

        /// <summary>Gets whether the item has content it can show.</summary>
        protected bool HasContent => this is IContentSupport;

        /// <summary>Gets the ids of the map items related to this one.</summary>
        public virtual List<Guid> RelatedItemIds => new List<Guid>();

        /// <summary>Gets whether the item reacts to the mouse.</summary>
        protected virtual bool EnableMouseInputs => !IsInDesignerMode;

        /// <summary>
        /// Gives the item its workspace and map. The proxy is the workspace's.
        /// </summary>
        public virtual void Initialize(IWorkspace workspace, IMapInstance mapInstance)
        {
            Workspace = workspace;
            if (workspace?.Proxy != null)
            {
                Proxy = workspace.Proxy;
            }

            MapInstance = mapInstance;
            MapHost = mapInstance as MapHost;
            MapEngine = mapInstance?.MapEngine;
        }

        /// <summary>Gets the id of the entity a map link (an entity URI) points to.</summary>
        public static Guid ExtractEntityGuid(Uri link) => MOLink.ExtractEntityGuid(link);

        /// <inheritdoc />
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            m_templateApplied = true;
        }

        /// <summary>Marks the item ready when it was built to wait for the map.</summary>
        public void MapReady()
        {
            SignalReady();
        }

        /// <summary>Updates the item from an entity change; the base has nothing to update.</summary>
        public virtual void Update(EventUpdateData updateData)
        {
        }

        /// <summary>Gets whether <paramref name="updateData"/> concerns this item; the base concerns none.</summary>
        public virtual bool IsUpdateRequired(EventUpdateData updateData) => false;

        /// <summary>Gets whether the item accepts the event of <paramref name="fields"/>; the base accepts none.</summary>
        public virtual bool SupportsEvent(FieldsCollection fields) => false;

        /// <summary>Processes an accepted event; true when it changed the item. The base does nothing.</summary>
        public virtual bool ProcessEvent(FieldsCollection fields) => false;

        /// <summary>Forgets the events of <paramref name="fields"/>; the base keeps none.</summary>
        public virtual void ClearFields(FieldsCollection fields)
        {
        }

        /// <summary>Hides the notification of the item.</summary>
        public virtual void HideNotification()
        {
        }

        /// <summary>Hides every notification of the item.</summary>
        public virtual void HideAllNotification()
        {
            HideNotification();
        }

        /// <summary>Hides the tile of the item on its map host.</summary>
        public virtual void HideTile(bool shouldKeepBubblesOpen = false)
        {
            MapHost?.HideTile(this, shouldKeepBubblesOpen);
        }

        /// <summary>Applies the visibility of the item's layer; the base keeps its own.</summary>
        public virtual void ApplyVisibility()
        {
        }

        /// <summary>Shows or hides the item's editing adorners.</summary>
        public virtual void SelectAdorners(bool adornersSelected)
        {
        }

        /// <summary>Gets the queries to run before the item is shown; the map object's by default.</summary>
        public virtual IEnumerable<PrefetchQueryData> Prefetch() => MapObject?.Prefetch() ?? Enumerable.Empty<PrefetchQueryData>();

        /// <summary>Gets the queries that need <paramref name="proxy"/>; none by default.</summary>
        public virtual IEnumerable<PrefetchQueryData> PrefetchExtended(IDatastoreProxy proxy) => Enumerable.Empty<PrefetchQueryData>();

        /// <summary>Gets the item's bounds on the map canvas, in pixels.</summary>
        public virtual Rect GetBounds()
        {
            var left = Canvas.GetLeft(this);
            var top = Canvas.GetTop(this);
            return new Rect(double.IsNaN(left) ? 0 : left, double.IsNaN(top) ? 0 : top, ActualWidth, ActualHeight);
        }

        /// <summary>
        /// Places the item from its current canvas position and size.
        /// </summary>
        public virtual void SetPosition(IMapEngine mapEngine)
        {
            var bounds = GetBounds();
            SetPosition(mapEngine, new PointCollection { bounds.TopLeft, bounds.BottomRight });
        }

        /// <summary>
        /// Places the item from two pixel points (top-left, bottom-right): the centre becomes its
        /// coordinate and the corners give its size in degrees.
        /// </summary>
        public virtual void SetPosition(IMapEngine mapEngine, PointCollection points)
        {
            if (mapEngine == null || points == null || points.Count < 2)
            {
                return;
            }

            var topLeft = mapEngine.PixelToCoordinate(points[0]);
            var bottomRight = mapEngine.PixelToCoordinate(points[1]);
            DesiredPosition = new Rect(points[0], points[1]);
            RelativeWidth = Math.Abs(bottomRight.Longitude - topLeft.Longitude);
            RelativeHeight = Math.Abs(topLeft.Latitude - bottomRight.Latitude);
            Latitude = (topLeft.Latitude + bottomRight.Latitude) / 2;
            Longitude = (topLeft.Longitude + bottomRight.Longitude) / 2;
        }

        /// <summary>
        /// Moves the item on the canvas to its coordinate, centred on it.
        /// </summary>
        public virtual void Reposition(IMapEngine mapEngine)
        {
            var pixel = mapEngine?.CoordinateToPixel(Location);
            if (pixel == null)
            {
                return;
            }

            var width = ActualWidth == 0 && !double.IsNaN(Width) ? Width : ActualWidth;
            var height = ActualHeight == 0 && !double.IsNaN(Height) ? Height : ActualHeight;
            Canvas.SetLeft(this, pixel.Value.X - width / 2);
            Canvas.SetTop(this, pixel.Value.Y - height / 2);
        }

        /// <summary>
        /// Gets the map area centred on the item whose size is the item's size times <paramref name="ratio"/>.
        /// </summary>
        public LatLngRectangle GetRectRatioedOnMapItemSize(double ratio)
        {
            var halfHeight = RelativeHeight * ratio / 2;
            var halfWidth = RelativeWidth * ratio / 2;
            return new LatLngRectangle(new Coordinate(Latitude + halfHeight, Longitude - halfWidth), new Coordinate(Latitude - halfHeight, Longitude + halfWidth));
        }

        /// <summary>
        /// Gets the map object of the item, creating it when the item has none, filled with the
        /// item's current state.
        /// </summary>
        public IMapObject GetMapObject()
        {
            var obj = (IMapObject)MapObject ?? CreateMapObject();
            if (obj != null)
            {
                FillMapObject(obj);
            }

            return obj;
        }

        /// <summary>Creates a new map object of the item's kind.</summary>
        protected abstract IMapObject CreateMapObject();

        /// <summary>
        /// Copies the item's place and size into <paramref name="obj"/>.
        /// </summary>
        protected virtual void FillMapObject(IMapObject obj)
        {
            if (obj is MapObject mapObject)
            {
                mapObject.Latitude = Latitude;
                mapObject.Longitude = Longitude;
                mapObject.RelativeWidth = RelativeWidth;
                mapObject.RelativeHeight = RelativeHeight;
                if (Map.HasValue)
                {
                    mapObject.Map = Map;
                }

                if (MapObject == null)
                {
                    MapObject = mapObject;
                }
            }
        }

        /// <summary>
        /// Called when the map object changed: takes its place and size.
        /// </summary>
        protected virtual void OnInvalidated(MapObjectValidFlags flags, bool isLocalUpdate)
        {
            if (MapObject != null)
            {
                Latitude = MapObject.Latitude;
                Longitude = MapObject.Longitude;
                RelativeWidth = MapObject.RelativeWidth;
                RelativeHeight = MapObject.RelativeHeight;
            }
        }

        /// <summary>Lets the map object report a change to its view.</summary>
        public void Invalidate(MapObjectValidFlags flags, bool isLocalUpdate) => OnInvalidated(flags, isLocalUpdate);

        /// <summary>Initializes the item's defaults, called by the constructor.</summary>
        protected virtual void Init()
        {
        }

        /// <summary>Called when the item is loaded; signals readiness when asked to.</summary>
        protected virtual void OnLoaded()
        {
            if (m_signalReadyOnLoad)
            {
                SignalReady();
            }
        }

        /// <summary>Called when <see cref="IsSelected"/> changed.</summary>
        protected virtual void OnIsSelectedChanged()
        {
        }

        /// <summary>Called when <see cref="Latitude"/> changed.</summary>
        protected virtual void OnLatitudeChanged()
        {
        }

        /// <summary>Called when <see cref="Longitude"/> changed.</summary>
        protected virtual void OnLongitudeChanged()
        {
        }

        /// <summary>Handler for the end of the fade-out of the item's bubble.</summary>
        public void BubbleFadeOutCompleted(object sender, EventArgs eventArgs) => OnTransitionFadeOutCompleted(sender, eventArgs);

        /// <summary>Called once the item's bubble has faded out.</summary>
        protected virtual void OnTransitionFadeOutCompleted(object sender, EventArgs eventArgs)
        {
        }

        /// <summary>Handles a single click; true when handled.</summary>
        protected virtual bool HandleSingleClick()
        {
            return false;
        }

        /// <summary>Handles a double click; true when handled.</summary>
        protected virtual bool HandleDoubleClick() => false;

        /// <summary>Handles the start of a drag; true when handled.</summary>
        protected virtual bool HandleDrag() => false;

        /// <summary>Handles the mouse entering the item; true when handled.</summary>
        protected virtual bool HandleMouseEnter() => false;

        /// <summary>Handles the mouse leaving the item; true when handled.</summary>
        protected virtual bool HandleMouseLeave() => false;

        /// <inheritdoc />
        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);
            if (!EnableMouseInputs)
            {
                return;
            }

            if (e.ClickCount == 2)
            {
                m_mouseDown = false;
                e.Handled = HandleDoubleClick();
                return;
            }

            m_mouseDown = true;
            m_dragging = false;
            m_mouseDownPosition = e.GetPosition(this);
        }

        /// <inheritdoc />
        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonUp(e);
            // A press that became a drag is not a click.
            if (m_mouseDown && !m_dragging && EnableMouseInputs)
            {
                e.Handled = HandleSingleClick();
            }

            m_mouseDown = false;
            m_dragging = false;
        }

        /// <inheritdoc />
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (m_mouseDown && !m_dragging && e.LeftButton == MouseButtonState.Pressed)
            {
                var delta = e.GetPosition(this) - m_mouseDownPosition;
                if (Math.Abs(delta.X) >= SystemParameters.MinimumHorizontalDragDistance ||
                    Math.Abs(delta.Y) >= SystemParameters.MinimumVerticalDragDistance)
                {
                    m_dragging = true;
                    e.Handled = HandleDrag();
                }
            }
        }

        /// <inheritdoc />
        protected override void OnMouseEnter(MouseEventArgs e)
        {
            base.OnMouseEnter(e);
            if (EnableMouseInputs)
            {
                e.Handled = HandleMouseEnter();
            }
        }

        /// <inheritdoc />
        protected override void OnMouseLeave(MouseEventArgs e)
        {
            base.OnMouseLeave(e);
            m_mouseDown = false;
            if (EnableMouseInputs)
            {
                e.Handled = HandleMouseLeave();
            }
        }

        /// <summary>Gets the items to add to the item's context menu; none by default.</summary>
        protected internal virtual IList<Control> AppendContextMenuItems() => new List<Control>();

        /// <inheritdoc />
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>Releases the item's links to its map and workspace.</summary>
        protected virtual void Dispose(bool disposing)
        {
            if (m_disposed)
            {
                return;
            }

            m_disposed = true;
            if (disposing)
            {
                MapHost = null;
                MapInstance = null;
                MapEngine = null;
            }
        }

        private void SignalReady()
        {
            if (!IsReady)
            {
                IsReady = true;
                Ready?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>Gets or sets whether the item is hidden in a cluster.</summary>
        public bool IsClustered { get; set; }

        /// <summary>Gets whether the item stands in the area of the map shown (false before it has a map engine).</summary>
        public bool InViewArea => MapEngine != null && MapEngine.GetViewArea(false).Contains(Latitude, Longitude);

        /// <summary>Gets the id of the item on the map: the id of its map object.</summary>
        public Guid Id => UniqueId;
    }
}
