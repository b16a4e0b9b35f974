namespace Lantedor.Platform.Maps.Items
{
    using Lantedor.Platform.Interfaces.Maps;
    using Lantedor.Platform.Maps.MapObjects;
    using Lantedor.Synergis.Common.Enumerations;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Documents;
    using System.Windows.Media;
    using System.Windows.Shapes;
    using Geometry = System.Windows.Media.Geometry;
    using ShapeStyle = Lantedor.Platform.Maps.Common.ShapeDefaultStyle;

    /// <summary>
    /// Base class of the map items drawn as a WPF shape (lines, rectangles, ellipses, polygons).
    /// The shape is the item's own visual child, laid over its whole area; the item keeps the
    /// shape's corners as coordinates (X = longitude, Y = latitude) in <see cref="Points"/>.
    /// </summary>
    public abstract class ShapeItem : LinksItem, IFieldOfViewBlockingItem
    {
        private Shape m_shape;
        private Geometry m_cachedGeometry;

        /// <summary>
        /// Initializes a new instance of the <see cref="ShapeItem"/> class.
        /// </summary>
        /// <param name="mapObject">The map object shown; null for a new shape.</param>
        /// <param name="shape">The shape drawn.</param>
        protected ShapeItem(MOShape mapObject, Shape shape)
            : base(mapObject)
        {
            Shape = shape;
            InitializeShape(mapObject);
        }

        /// <summary>Gets or sets the style given to shapes with no map object.</summary>
        public static ShapeStyle ShapeDefaultStyle { get; set; } = new ShapeStyle();

        /// <summary>Gets or sets the shape drawn.</summary>
        public Shape Shape
        {
            get => m_shape;
            protected set
            {
                if (ReferenceEquals(m_shape, value))
                {
                    return;
                }

                if (m_shape != null)
                {
                    RemoveVisualChild(m_shape);
                }

                m_shape = value;
                if (m_shape != null)
                {
                    AddVisualChild(m_shape);
                }

                InvalidateMeasure();
            }
        }

        /// <summary>Gets or sets the shape's points as coordinates (X = longitude, Y = latitude).</summary>
        public List<Point> Points { get; set; } = new List<Point>();

        /// <summary>Gets whether the shape is an open line of points rather than a closed polygon.</summary>
        public bool IsPolyline => m_shape is Polyline;

        /// <summary>Gets or sets whether the shape blocks the fields of view.</summary>
        public bool BlockFieldOfView { get; set; }

        /// <summary>Gets or sets whether the blocking takes the altitude into account.</summary>
        public bool BlockFieldOfViewUsingAltitude { get; set; }

        /// <summary>Gets or sets the altitude of the shape.</summary>
        public double Altitude { get; set; }

        /// <summary>
        /// Gets the entity types a shape can stand for (it then takes their map type id).
        /// </summary>
        public override IList<EntityType> SupportedEntityTypes => new List<EntityType>
        {
            EntityType.Alarm,
            EntityType.Area,
            EntityType.IntrusionArea,
            EntityType.ParkingZone,
            EntityType.Zone
        };

        /// <inheritdoc />
        protected override int VisualChildrenCount => base.VisualChildrenCount + (m_shape != null ? 1 : 0);

        /// <summary>Gets the shape's points as coordinates, as kept.</summary>
        public List<Point> GetPoints() => GetPoints(false);

        /// <summary>
        /// Gets the shape's points as coordinates. With <paramref name="recalculate"/> they are
        /// rebuilt as the four corners of the item's area (top-left first, clockwise).
        /// </summary>
        public virtual List<Point> GetPoints(bool recalculate)
        {
            if (recalculate)
            {
                var halfWidth = RelativeWidth / 2;
                var halfHeight = RelativeHeight / 2;
                return new List<Point>
                {
                    new Point(Longitude - halfWidth, Latitude + halfHeight),
                    new Point(Longitude + halfWidth, Latitude + halfHeight),
                    new Point(Longitude + halfWidth, Latitude - halfHeight),
                    new Point(Longitude - halfWidth, Latitude - halfHeight)
                };
            }

            return Points;
        }

        /// <summary>
        /// Gets the shape's outline in coordinates (X = longitude, Y = latitude), built from
        /// <see cref="Points"/> and kept until <see cref="ClearCachedDbGeometry"/>.
        /// </summary>
        public Geometry GetCoordinateGeometry()
        {
            if (m_cachedGeometry == null)
            {
                var points = GetPoints();
                if (points == null || points.Count < 2)
                {
                    return Geometry.Empty;
                }

                var figure = new PathFigure { StartPoint = points[0], IsClosed = !IsPolyline, IsFilled = !IsPolyline };
                figure.Segments.Add(new PolyLineSegment(points.Skip(1), true));
                var geometry = new PathGeometry(new[] { figure });
                geometry.Freeze();
                m_cachedGeometry = geometry;
            }

            return m_cachedGeometry;
        }

        /// <summary>Gets the adorner layer above the shape, or null while it is not shown.</summary>
        protected AdornerLayer Layer => m_shape != null ? AdornerLayer.GetAdornerLayer(m_shape) : null;

        /// <summary>Gets the first adorner of type <typeparamref name="T"/> on <paramref name="element"/>, or null.</summary>
        protected T GetAdorner<T>(UIElement element)
            where T : Adorner
        {
            return Layer?.GetAdorners(element)?.OfType<T>().FirstOrDefault();
        }

        /// <summary>Forgets the outlines built by <see cref="GetCoordinateGeometry"/> and <see cref="GetDbGeoMetry"/>, after the points changed.</summary>
        protected void ClearCachedDbGeometry()
        {
            m_cachedGeometry = null;
            m_cachedDbGeometry = null;
        }

        private Microsoft.SqlServer.Types.SqlGeometry m_cachedDbGeometry;

        /// <summary>
        /// Gets the shape's outline in map pixels as a SQL geometry (null without a map engine or with fewer than two
        /// points); with <paramref name="useCache"/> it is kept until <see cref="ClearCachedDbGeometry"/>.
        /// </summary>
        public Microsoft.SqlServer.Types.SqlGeometry GetDbGeoMetry(bool useCache)
        {
            if (useCache && m_cachedDbGeometry != null)
            {
                return m_cachedDbGeometry;
            }

            var points = GetPoints();
            if (MapEngine == null || points == null || points.Count < 2)
            {
                return null;
            }

            var geometry = Lantedor.Platform.Maps.Helpers.MapsHelper.GetDbGeoMetry(MapEngine, this);
            if (useCache)
            {
                m_cachedDbGeometry = geometry;
            }
            return geometry;
        }

        /// <inheritdoc />
        protected override Visual GetVisualChild(int index)
        {
            var baseCount = base.VisualChildrenCount;
            if (index == baseCount && m_shape != null)
            {
                return m_shape;
            }

            return base.GetVisualChild(index);
        }

        /// <summary>
        /// Styles the shape from <paramref name="moShape"/> and takes its points; with no map
        /// object the default style applies.
        /// </summary>
        protected virtual void InitializeShape(MOShape moShape)
        {
            if (moShape != null)
            {
                Points = moShape.Points?.ToList() ?? new List<Point>();
                BlockFieldOfView = moShape.BlockFieldOfView;
                BlockFieldOfViewUsingAltitude = moShape.BlockFieldOfViewUsingAltitude;
                Altitude = moShape.Altitude;
                if (m_shape != null)
                {
                    m_shape.Opacity = moShape.Opacity;
                    m_shape.Fill ??= new SolidColorBrush(moShape.Background);
                    m_shape.Stroke ??= new SolidColorBrush(moShape.BorderColor);
                    if (m_shape.StrokeThickness == 1.0)
                    {
                        m_shape.StrokeThickness = moShape.BorderThickness.Left;
                    }
                }
            }
            else if (m_shape != null)
            {
                m_shape.Fill ??= ShapeDefaultStyle.Fill;
                m_shape.Stroke ??= ShapeDefaultStyle.Stroke;
                m_shape.StrokeThickness = ShapeDefaultStyle.StrokeThickness;
                m_shape.Opacity = ShapeDefaultStyle.Opacity;
            }
        }

        /// <summary>Called when the shape's points changed; the base does nothing.</summary>
        protected virtual void OnPointsChanged()
        {
        }

        /// <inheritdoc />
        protected override void FillMapObject(IMapObject obj)
        {
            base.FillMapObject(obj);
            FillMapObject(obj, GetPoints());
        }

        /// <summary>
        /// Copies the points and the look of the shape into <paramref name="obj"/>.
        /// </summary>
        protected virtual void FillMapObject(IMapObject obj, List<Point> points)
        {
            if (obj is MOShape moShape)
            {
                moShape.Points = points?.ToList() ?? new List<Point>();
                moShape.EntityId = EntityId;
                moShape.BlockFieldOfView = BlockFieldOfView;
                moShape.BlockFieldOfViewUsingAltitude = BlockFieldOfViewUsingAltitude;
                moShape.Altitude = Altitude;
                if (m_shape != null)
                {
                    moShape.Opacity = m_shape.Opacity;
                    moShape.BorderThickness = new Thickness(m_shape.StrokeThickness);
                    if (m_shape.Stroke is SolidColorBrush stroke)
                    {
                        moShape.BorderColor = stroke.Color;
                    }

                    if (m_shape.Fill is SolidColorBrush fill)
                    {
                        moShape.Background = fill.Color;
                    }
                }
            }
        }

        /// <inheritdoc />
        protected override Size MeasureOverride(Size constraint)
        {
            var size = base.MeasureOverride(constraint);
            if (m_shape != null)
            {
                m_shape.Measure(constraint);
                size = new Size(Math.Max(size.Width, m_shape.DesiredSize.Width), Math.Max(size.Height, m_shape.DesiredSize.Height));
            }

            return size;
        }

        /// <inheritdoc />
        protected override Size ArrangeOverride(Size arrangeBounds)
        {
            var size = base.ArrangeOverride(arrangeBounds);
            m_shape?.Arrange(new Rect(arrangeBounds));
            return size;
        }

        /// <summary>Gets the rotation of the shape in degrees: its map object's.</summary>
        public double Rotation => MapObject?.Rotation ?? 0;

        /// <summary>Gets whether the shape stands for an alarm.</summary>
        public bool IsAlarmShape => GetEntityType() == EntityType.Alarm;

        /// <summary>Gets or sets the instance of the alarm currently raised on the shape's entity; -1 when none is.</summary>
        public int CurrentlyAssociatedAlarmInstanceId { get; set; } = -1;

        /// <summary>Gets whether an alarm is currently raised on the shape's entity.</summary>
        public bool IsAssociatedToAnAlarm => CurrentlyAssociatedAlarmInstanceId >= 0;
    }
}
