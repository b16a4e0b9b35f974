namespace Lantedor.Platform.Maps.Controls
{
    using Lantedor.Epsilon.Common.Interfaces.Workspace;
    using Lantedor.Geometry;
    using Lantedor.Mapping.Interface;
    using Lantedor.Platform.Interfaces.Maps;
    using Lantedor.Platform.Maps.Items;
    using Lantedor.Platform.Maps.Layers;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Media;
    using Geometry = System.Windows.Media.Geometry;

    /// <summary>
    /// Draws the field of view of a camera or LPR item on the map: a sector centred on the item,
    /// pointing at the item's offset plus pan, opened by its angle of view and as long as its
    /// distance (in metres, turned into pixels through the map engine). With field-of-view
    /// computing on, the shapes that block fields of view are cut out of the sector.
    /// </summary>
    public class FieldOfViewAdorner : FrameworkElement, IMapObjectView, IMapObjectViewChild, IFieldOfViewAdorner, IDisposable
    {
        /// <summary>Metres in one degree of latitude.</summary>
        private const double MetersPerDegreeOfLatitude = 111320.0;

        /// <summary>
        /// Identifies the <see cref="IsSelected"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty IsSelectedProperty =
            DependencyProperty.Register(nameof(IsSelected), typeof(bool), typeof(FieldOfViewAdorner), new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.AffectsRender));

        private readonly FieldOfViewMapItem m_item;
        Lantedor.Platform.Interfaces.Maps.IMapObject Lantedor.Platform.Interfaces.Maps.IMapObjectView.MapObject => m_item.MapObject;
        bool Lantedor.Platform.Interfaces.Maps.IMapObjectView.UseDefaultBounds => true;
        Rect Lantedor.Platform.Interfaces.Maps.IMapObjectView.GetBounds() => m_geometry.Bounds;
        private readonly IWorkspace m_workspace;
        private IMapEngine m_mapEngine;
        private Brush m_fovBrush;
        private Geometry m_geometry = Geometry.Empty;
        private List<ShapeItem> m_blockingShapes = new List<ShapeItem>();
        private double m_angle;
        private bool m_disposed;

        /// <summary>
        /// Initializes a new instance of the <see cref="FieldOfViewAdorner"/> class.
        /// </summary>
        /// <param name="item">The item whose field of view is drawn.</param>
        /// <param name="workspace">The workspace of the map.</param>
        public FieldOfViewAdorner(FieldOfViewMapItem item, IWorkspace workspace)
        {
            m_item = item ?? throw new ArgumentNullException(nameof(item));
            m_workspace = workspace;
            m_angle = item.Offset;
            IsHitTestVisible = true;
            UpdateFovBrush();
        }

        /// <summary>Gets or sets whether the shapes that block fields of view are taken into account.</summary>
        public bool BlindSpotDetectionEnabled { get; set; }

        /// <summary>Gets or sets whether the field of view is cut by the blocking shapes.</summary>
        public bool ComputeFieldOfView { get; set; }

        /// <summary>Gets or sets the layer that overrides the item's own layer.</summary>
        public Guid OverrideLayerId { get; set; }

        /// <summary>Gets or sets the direction of the field of view in degrees (0 = north, clockwise).</summary>
        public double Angle
        {
            get => m_angle;
            set
            {
                m_angle = value;
                InvalidateVisual();
            }
        }

        /// <summary>Gets or sets whether the adorner is selected (drawn with a stronger outline).</summary>
        public bool IsSelected
        {
            get => (bool)GetValue(IsSelectedProperty);
            set => SetValue(IsSelectedProperty, value);
        }

        /// <summary>Gets the id of the item's map object.</summary>
        public Guid UniqueId => m_item.UniqueId;

        /// <summary>Gets the item's coordinate.</summary>
        public Coordinate Location => m_item.Location;

        /// <summary>Gets the geometry drawn, in map pixels.</summary>
        public Geometry FieldOfViewGeometry => m_geometry;

        /// <summary>Gets the layer the adorner is drawn on: the override layer, or else the fields-of-view layer.</summary>
        public Guid GetLayerId() => OverrideLayerId != Guid.Empty ? OverrideLayerId : DefaultMapLayers.FovId;

        /// <summary>Gives the adorner the engine that turns coordinates into pixels.</summary>
        public void SetMapEngine(IMapEngine mapEngine)
        {
            m_mapEngine = mapEngine;
            DataContext = m_item;
            UpdateFieldOfView();
        }

        /// <summary>Rebuilds the fill from the item's field-of-view colour.</summary>
        public void UpdateFovBrush()
        {
            var brush = new SolidColorBrush(m_item.FovColor);
            brush.Freeze();
            m_fovBrush = brush;
            InvalidateVisual();
        }

        /// <summary>
        /// Recomputes the sector. <paramref name="shapesFilter"/>, when given, replaces the shapes
        /// that may block the view; otherwise the blocking shapes found on the map are used.
        /// </summary>
        public void UpdateFieldOfView(List<ShapeItem> shapesFilter = null)
        {
            if (m_disposed)
            {
                return;
            }

            if (shapesFilter != null)
            {
                m_blockingShapes = shapesFilter.Where(s => s.BlockFieldOfView).ToList();
            }
            else if (m_item.MapInstance != null)
            {
                m_blockingShapes = m_item.MapInstance.GetViews().OfType<ShapeItem>().Where(s => s.BlockFieldOfView).ToList();
            }

            m_geometry = BuildGeometry();
            InvalidateVisual();
        }

        /// <summary>Shows or hides the field of view.</summary>
        public void UpdateFieldOfViewVisibility(bool visible)
        {
            Visibility = visible ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>Takes the entity change of the item; the sector is rebuilt.</summary>
        public void UpdateFieldOfViewEntity(Guid oldEntityId, Guid newEntityId)
        {
            if (oldEntityId != newEntityId)
            {
                UpdateFieldOfView();
            }
        }

        /// <summary>Sets the item's distance from a length in pixels dragged on the map.</summary>
        public void SetLength(double lengthInPixels)
        {
            var metersPerPixel = GetMetersPerPixel();
            if (metersPerPixel > 0)
            {
                m_item.Distance = Math.Min(lengthInPixels * metersPerPixel, m_item.MaxDistance);
            }
        }

        /// <summary>Turns the field of view to <paramref name="offset"/> degrees.</summary>
        public void ApplyNewOffset(double offset)
        {
            m_item.ApplyNewOffset(offset);
            Angle = m_item.Offset;
        }

        /// <inheritdoc />
        public void Dispose()
        {
            m_disposed = true;
            m_mapEngine = null;
            m_blockingShapes.Clear();
            m_geometry = Geometry.Empty;
        }

        /// <inheritdoc />
        protected override void OnRender(DrawingContext drawingContext)
        {
            if (m_geometry == null || m_geometry.IsEmpty())
            {
                return;
            }

            var pen = new Pen(IsSelected ? Brushes.DodgerBlue : m_fovBrush, IsSelected ? 2.0 : 1.0);
            drawingContext.DrawGeometry(m_fovBrush, pen, m_geometry);
        }

        /// <summary>Metres covered by one pixel at the item's latitude, or 0 without an engine.</summary>
        private double GetMetersPerPixel()
        {
            var center = m_mapEngine?.CoordinateToPixel(Location);
            var north = m_mapEngine?.CoordinateToPixel(new Coordinate(Location.Latitude + 1.0 / MetersPerDegreeOfLatitude * 100.0, Location.Longitude));
            if (center == null || north == null)
            {
                return 0;
            }

            var pixels = (north.Value - center.Value).Length;
            return pixels > 0 ? 100.0 / pixels : 0;
        }

        private Geometry BuildGeometry()
        {
            var center = m_mapEngine?.CoordinateToPixel(Location);
            var metersPerPixel = GetMetersPerPixel();
            if (center == null || metersPerPixel <= 0 || m_item.Distance <= 0)
            {
                return Geometry.Empty;
            }

            var radius = m_item.Distance / metersPerPixel;
            var direction = m_angle + m_item.Pan;
            var half = Math.Min(m_item.AngleOfView, 360.0) / 2.0;
            Geometry sector;
            if (half >= 180.0)
            {
                sector = new EllipseGeometry(center.Value, radius, radius);
            }
            else
            {
                var start = PointAt(center.Value, radius, direction - half);
                var end = PointAt(center.Value, radius, direction + half);
                var figure = new PathFigure { StartPoint = center.Value, IsClosed = true, IsFilled = true };
                figure.Segments.Add(new LineSegment(start, true));
                figure.Segments.Add(new ArcSegment(end, new Size(radius, radius), 0, half * 2 > 180.0, SweepDirection.Clockwise, true));
                sector = new PathGeometry(new[] { figure });
            }

            if (ComputeFieldOfView && BlindSpotDetectionEnabled)
            {
                foreach (var shape in m_blockingShapes)
                {
                    var blocking = shape.Shape?.RenderedGeometry;
                    if (blocking != null && !blocking.IsEmpty())
                    {
                        var bounds = shape.GetBounds();
                        var placed = blocking.Clone();
                        placed.Transform = new TranslateTransform(bounds.IsEmpty ? 0 : bounds.X, bounds.IsEmpty ? 0 : bounds.Y);
                        sector = Geometry.Combine(sector, placed, GeometryCombineMode.Exclude, null);
                    }
                }
            }

            return sector;
        }

        /// <summary>The point at <paramref name="radius"/> pixels from <paramref name="center"/> in the compass direction <paramref name="degrees"/>.</summary>
        private static Point PointAt(Point center, double radius, double degrees)
        {
            var radians = degrees * Math.PI / 180.0;
            return new Point(center.X + radius * Math.Sin(radians), center.Y - radius * Math.Cos(radians));
        }

        /// <summary>Gets the id of the adorner on the map: the id of its item.</summary>
        public Guid Id => UniqueId;

        /// <summary>Gets or sets whether the adorner is hidden in a cluster.</summary>
        public bool IsClustered { get; set; }

        /// <summary>Gets the layer the adorner is drawn on.</summary>
        public Guid LayerId => GetLayerId();

        /// <summary>Gets the engine given by <see cref="SetMapEngine"/>.</summary>
        public IMapEngine MapEngine => m_mapEngine;

        /// <summary>Takes the engine of the map showing the adorner.</summary>
        public void Initialize(IWorkspace workspace, IMapInstance mapInstance)
        {
            SetMapEngine(mapInstance?.MapEngine);
        }

        /// <summary>Rebuilds the sector.</summary>
        public void Invalidate(MapObjectValidFlags flags, bool isLocalUpdate)
        {
            UpdateFieldOfView();
        }

        /// <summary>The adorner shows no event state: its item takes the update.</summary>
        public void Update(Lantedor.Synergis.Routables.Events.EventUpdateData updateData)
        {
        }

        /// <summary>The adorner shows no notification.</summary>
        public void HideNotification()
        {
        }

        /// <summary>The adorner loads nothing itself: the field-of-view item it belongs to prefetches its entity.</summary>
        public IEnumerable<Lantedor.Epsilon.Common.Interfaces.Pages.PrefetchQueryData> Prefetch() => Enumerable.Empty<Lantedor.Epsilon.Common.Interfaces.Pages.PrefetchQueryData>();

        /// <summary>As <see cref="Prefetch"/>: the owning item loads what the adorner shows.</summary>
        public IEnumerable<Lantedor.Epsilon.Common.Interfaces.Pages.PrefetchQueryData> PrefetchExtended(Lantedor.Synergis.Common.Interfaces.DatastoreProxy.IDatastoreProxy proxy) => Enumerable.Empty<Lantedor.Epsilon.Common.Interfaces.Pages.PrefetchQueryData>();

        /// <summary>Gets whether the adorner's item stands in the area of the map shown.</summary>
        public bool InViewArea => m_item.InViewArea;

        /// <summary>Shows the sector when its item is shown and not clustered, hides it otherwise.</summary>
        public void ApplyVisibility()
        {
            UpdateFieldOfViewVisibility(!IsClustered && m_item.Visibility == Visibility.Visible);
        }

        /// <summary>Turns the PTZ camera of the item towards the place clicked on the map (the click in map pixels).</summary>
        public void MovePtzToPixelCoordinates(Point positionFromItem, SmartClickPosition clickPosition)
        {
            if (m_mapEngine != null && m_item.MapObject is Lantedor.Platform.Maps.MapObjects.MOFieldOfViewEntity fovEntity)
            {
                MovePtzToAbsoluteCoordinates(Lantedor.Platform.Maps.Logic.SmartClick.SmartClickHandler.ComputeNewAbsolutePosition(fovEntity, m_mapEngine.PixelToCoordinate(new Point(clickPosition.X, clickPosition.Y))));
            }
        }

        /// <summary>Moves the PTZ camera of the item to that absolute position.</summary>
        public void MovePtzToAbsoluteCoordinates(PtzValues ptzValues)
        {
            var camera = m_workspace?.Proxy?.EntityManager.GetEntity<Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities.IBOCamera>(m_item.EntityId);
            camera?.MoveToPosition(ptzValues.Pan, ptzValues.Tilt, ptzValues.Zoom);
        }
    }
}
