using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Lantedor.Geometry;
using Lantedor.Platform.Interfaces.Maps;
using Lantedor.Windows.Controls;

namespace Lantedor.Platform.Maps.Controls
{
    /// <summary>
    /// A bubble shown on a map next to the view of a map object (a notification or a tile). It is
    /// placed on the container canvas at the pixel where its coordinate falls on the map; the user
    /// may move it away from that point or pin it.
    /// </summary>
    public class MapBubbleControl : BubbleControl, IDisposable
    {
        private static readonly TimeSpan AutoHideDelay = TimeSpan.FromSeconds(5);

        private readonly Canvas m_container;
        private DispatcherTimer m_autoHideTimer;

        /// <summary>
        /// Initializes a new instance of the <see cref="MapBubbleControl"/> class for the view; the bubble
        /// is put on the container (none for a copy that only keeps the state).
        /// </summary>
        public MapBubbleControl(IMapObjectView view, Canvas container)
        {
            View = view;
            m_container = container;
            Visibility = Visibility.Collapsed;
            m_container?.Children.Add(this);
        }

        /// <summary>Gets the view the bubble belongs to.</summary>
        public IMapObjectView View { get; }

        /// <summary>Gets the map the bubble is attached to, or null.</summary>
        public IMapInstance MapInstance { get; private set; }

        /// <summary>Gets or sets the side of its point the bubble opens on.</summary>
        public BubblePosition Position { get; set; }

        /// <summary>Gets or sets whether the bubble animates when it opens.</summary>
        public bool IsAnimated { get; set; }

        /// <summary>Gets or sets what the bubble shows.</summary>
        public FrameworkElement BubbleContent
        {
            get => Content as FrameworkElement;
            set => Content = value;
        }

        /// <summary>Gets or sets whether the bubble offers a close button.</summary>
        public bool CanClose { get; set; }

        /// <summary>Gets or sets whether the bubble stays where it is when the map moves.</summary>
        public bool IsPinned { get; set; }

        /// <summary>Gets or sets whether the user moved the bubble away from its point.</summary>
        public bool IsMoved { get; set; }

        /// <summary>Gets or sets whether the user is dragging the bubble now.</summary>
        public bool IsMoving { get; set; }

        /// <summary>Gets or sets the offset, in pixels, the user moved the bubble by.</summary>
        public Point MovedOffset { get; set; }

        /// <summary>Gets or sets the coordinate the moved bubble was put at.</summary>
        public Coordinate MovedCoordinateLocation { get; set; }

        /// <summary>Gets the pixel the bubble is at, its offset included.</summary>
        public Point MovedPixelLocation { get; private set; }

        /// <summary>Gets the coordinate the bubble points at.</summary>
        public Coordinate Location { get; private set; }

        /// <summary>Gets the size of what the bubble points at.</summary>
        public Size TargetSize { get; private set; }

        /// <summary>
        /// Attaches the bubble to the view, at its location.
        /// </summary>
        public void Attach(IMapInstance mapInstance, IMapObjectView view)
        {
            Attach(mapInstance, view.Location, 0, 0);
        }

        /// <summary>
        /// Attaches the bubble to a point of the map, next to something of that size.
        /// </summary>
        public void Attach(IMapInstance mapInstance, Coordinate location, double width, double height)
        {
            MapInstance = mapInstance;
            Location = location;
            TargetSize = new Size(Math.Max(0, width), Math.Max(0, height));
            UpdateBubbleBounds();
        }

        /// <summary>
        /// Places the bubble again where its point (or the coordinate it was moved to) is on the map now.
        /// </summary>
        public void UpdateBubbleBounds()
        {
            var engine = MapInstance?.MapEngine;
            if (engine == null)
            {
                return;
            }
            var pixel = engine.CoordinateToPixel(IsMoved ? MovedCoordinateLocation : Location);
            if (pixel == null)
            {
                // The point is not on the shown part of the map.
                Visibility = Visibility.Collapsed;
                return;
            }
            var point = pixel.Value;
            if (IsMoved)
            {
                point.Offset(MovedOffset.X, MovedOffset.Y);
            }
            else
            {
                switch (Position)
                {
                    case BubblePosition.Right:
                        point.Offset(TargetSize.Width / 2, 0);
                        break;
                    case BubblePosition.Left:
                        point.Offset(-TargetSize.Width / 2, 0);
                        break;
                    case BubblePosition.BottomCenter:
                        point.Offset(0, TargetSize.Height / 2);
                        break;
                    default:
                        point.Offset(0, -TargetSize.Height / 2);
                        break;
                }
            }
            MovedPixelLocation = point;
            Canvas.SetLeft(this, point.X);
            Canvas.SetTop(this, point.Y);
        }

        /// <summary>
        /// Shows the bubble; when asked, it hides itself again after a while.
        /// </summary>
        public void Show(bool autoHide)
        {
            StopAutoHide();
            Visibility = Visibility.Visible;
            if (autoHide)
            {
                m_autoHideTimer = new DispatcherTimer(DispatcherPriority.Normal, Dispatcher) { Interval = AutoHideDelay };
                m_autoHideTimer.Tick += OnAutoHideTimerTick;
                m_autoHideTimer.Start();
            }
        }

        /// <summary>
        /// Hides the bubble.
        /// </summary>
        public void Hide()
        {
            StopAutoHide();
            Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// A bubble off any canvas that keeps this one's place, size and moved and pinned state.
        /// </summary>
        public MapBubbleControl Copy()
        {
            return new MapBubbleControl(View, null)
            {
                Position = Position,
                IsAnimated = IsAnimated,
                CanClose = CanClose,
                IsPinned = IsPinned,
                IsMoved = IsMoved,
                IsMoving = IsMoving,
                MovedOffset = MovedOffset,
                MovedCoordinateLocation = MovedCoordinateLocation,
                MovedPixelLocation = MovedPixelLocation,
                Location = Location,
                TargetSize = TargetSize,
            };
        }

        /// <summary>
        /// Takes the bubble off its canvas.
        /// </summary>
        public void Dispose()
        {
            StopAutoHide();
            BubbleContent = null;
            m_container?.Children.Remove(this);
        }

        private void OnAutoHideTimerTick(object sender, EventArgs e)
        {
            Hide();
        }

        private void StopAutoHide()
        {
            if (m_autoHideTimer != null)
            {
                m_autoHideTimer.Stop();
                m_autoHideTimer.Tick -= OnAutoHideTimerTick;
                m_autoHideTimer = null;
            }
        }

        /// <summary>Whether the user is resizing the bubble's tile.</summary>
        public bool IsResizing { get; set; }

        /// <summary>Whether the map item of the bubble was highlighted and needs its default look back.</summary>
        public bool IsDirty { get; set; }

        /// <summary>
        /// Places the bubble again where it belongs and keeps it inside its canvas.
        /// </summary>
        public void CheckBounds()
        {
            UpdateBubbleBounds();
            if (m_container == null)
            {
                return;
            }
            double left = Canvas.GetLeft(this);
            double top = Canvas.GetTop(this);
            if (double.IsNaN(left) || double.IsNaN(top))
            {
                return;
            }
            double maxLeft = Math.Max(0, m_container.ActualWidth - ActualWidth);
            double maxTop = Math.Max(0, m_container.ActualHeight - ActualHeight);
            Canvas.SetLeft(this, Math.Min(Math.Max(left, 0), maxLeft));
            Canvas.SetTop(this, Math.Min(Math.Max(top, 0), maxTop));
        }
    }
}
