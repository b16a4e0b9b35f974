using System;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;
using Lantedor.Windows.Controls;


namespace Lantedor.Platform.Windows.Controls
{
    namespace Overlay
    {
    /// <summary>
    /// Represents an adorner that hosts content over its adorned element.
    /// </summary>
    [ContentProperty("Content")]
    public class OverlayAdornerContentPresenter : Adorner
    {
        #region Class Data Members
        /// <summary>
        ///     Identifies the <see cref="Content" /> dependency property.
        /// </summary>
        public static readonly DependencyProperty ContentProperty = DependencyProperty.Register("Content", typeof(object), typeof(OverlayAdornerContentPresenter));

        private readonly ContentPresenter m_contentPresenter;
        private readonly FrameworkElement m_element;
        private readonly VisualCollection m_visuals;
        private UIElement m_firstNotScaledHost;
        private Window m_overlayWindow;
        #endregion

        #region Construction
        public OverlayAdornerContentPresenter(FrameworkElement adornedElement) : base(adornedElement)
        {
            m_element = adornedElement;
            // The VisualCollection makes the presenter a visual child of this adorner.
            // VisualChildrenCount and GetVisualChild expose it to layout and hit testing.
            m_visuals = new VisualCollection(this);
            m_contentPresenter = new ContentPresenter();
            m_visuals.Add(m_contentPresenter);

            // Copied once. A later change to the tile's AllowDrop does not reach the adorner.
            AllowDrop = adornedElement.AllowDrop;
            // On by default, so input on the overlay also reaches the tile underneath.
            ForwardEvents = true;

            SetBindings();

            // Both handlers re-sync visibility, so the overlay hides and shows with the tile. The
            // subscriptions hold the adorner for as long as the tile lives.
            adornedElement.IsVisibleChanged += OnAdornedElementIsVisibleChanged;
            adornedElement.SizeChanged += OnAdornedElementSizeChanged;
        }

        /// <summary>
        /// The content is shown through the inner presenter via the Content binding.
        /// </summary>
        public OverlayAdornerContentPresenter(FrameworkElement adornedElement, Visual content) : this(adornedElement)
        {
            Content = content;
        }
        #endregion

        #region Mouse/Drag Event handler
        /// <summary>
        /// Called when data is dragged into the adorned element.
        /// </summary>
        /// <param name="e">Event arguments.</param>
        protected override void OnDragEnter(DragEventArgs e)
        {
            base.OnDragEnter(e);
            ForwardEvent(e);
        }

        /// <summary>
        /// Called when data is dragged out of the adorned element.
        /// </summary>
        /// <param name="e">Event arguments.</param>
        protected override void OnDragLeave(DragEventArgs e)
        {
            base.OnDragLeave(e);
            ForwardEvent(e);
        }

        /// <summary>
        /// Called when data is dragged over the adorned element.
        /// </summary>
        /// <param name="e">Event arguments.</param>
        protected override void OnDragOver(DragEventArgs e)
        {
            base.OnDragOver(e);
            ForwardEvent(e);
        }
        /// <summary>
        /// Called when data is dropped onto the adorned element.
        /// </summary>
        /// <param name="e">Event arguments.</param>
        protected override void OnDrop(DragEventArgs e)
        {
            base.OnDrop(e);
            ForwardEvent(e);
        }

        /// <summary>
        /// Called when any mouse button is pressed while the mouse is over the adorned element.
        /// </summary>
        /// <param name="e">Event arguments.</param>
        protected override void OnMouseDown(MouseButtonEventArgs e)
        {
            base.OnMouseDown(e);
            ForwardEvent(e);
        }

        /// <summary>
        /// Called when the mouse enters the adorned element.
        /// </summary>
        /// <param name="e">Event arguments.</param>
        protected override void OnMouseEnter(MouseEventArgs e)
        {
            base.OnMouseEnter(e);
            ForwardEvent(e);
        }

        /// <summary>
        /// Called when the mouse leaves the adorned element.
        /// </summary>
        /// <param name="e">Event arguments.</param>
        protected override void OnMouseLeave(MouseEventArgs e)
        {
            base.OnMouseLeave(e);
            ForwardEvent(e);
        }

        /// <summary>
        /// Called when the left mouse button is pressed while the mouse is over the adorned element.
        /// </summary>
        /// <param name="e">Event arguments.</param>
        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);
            ForwardEvent(e);
        }

        /// <summary>
        /// Called when the left mouse button is released while the mouse is over the adorned element.
        /// </summary>
        /// <param name="e">Event arguments.</param>
        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonUp(e);
            ForwardEvent(e);
        }

        /// <summary>
        /// Called when the right mouse button is pressed while the mouse is over the adorned element.
        /// </summary>
        /// <param name="e">Event arguments.</param>
        protected override void OnMouseRightButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseRightButtonDown(e);
            ForwardEvent(e);
        }

        /// <summary>
        /// Called when the right mouse button is released while the mouse is over the adorned element.
        /// </summary>
        /// <param name="e">Event arguments.</param>
        protected override void OnMouseRightButtonUp(MouseButtonEventArgs e)
        {
            base.OnMouseRightButtonUp(e);
            ForwardEvent(e);
        }

        /// <summary>
        /// Called when any mouse button is released while the mouse is over the adorned element.
        /// </summary>
        /// <param name="e">Event arguments.</param>
        protected override void OnMouseUp(MouseButtonEventArgs e)
        {
            base.OnMouseUp(e);
            ForwardEvent(e);
        }

        /// <summary>
        /// Called when the mouse wheel is rolled while the mouse is over the adorned element.
        /// </summary>
        /// <param name="e">Event arguments.</param>
        protected override void OnMouseWheel(MouseWheelEventArgs e)
        {
            base.OnMouseWheel(e);
            ForwardEvent(e);
        }

        /// <summary>
        /// Called when any mouse button is pressed while the mouse is over the adorned element (tunneling event).
        /// </summary>
        /// <param name="e">Event arguments.</param>
        protected override void OnPreviewMouseDown(MouseButtonEventArgs e)
        {
            base.OnPreviewMouseDown(e);
            ForwardEvent(e);
        }

        /// <summary>
        /// Called when any mouse button is released while the mouse is over the adorned element (tunneling event).
        /// </summary>
        /// <param name="e">Event arguments.</param>
        protected override void OnPreviewMouseUp(MouseButtonEventArgs e)
        {
            base.OnPreviewMouseUp(e);
            ForwardEvent(e);
        }
        #endregion
        #region Class Properties
        /// <summary>
        ///     Gets or sets content within overlay adorner.
        /// </summary>
        /// <returns> The content of the overlay adorner. </returns>
        public object Content
        {
            get { return GetValue(ContentProperty); }
            set { SetValue(ContentProperty, value); }
        }
        /// <summary>
        /// Gets or sets whether events are forwarded from adorner to adorned element.
        /// </summary>
        public bool ForwardEvents { get; set; }
        /// <summary>
        /// Gets or sets whether adorner is stretched.
        /// </summary>
        public bool Stretch { get; set; }
        #endregion
        #region Methods
        /// <summary>
        /// Called when the parent changes.
        /// </summary>
        /// <param name="oldParent">Previous parent.</param>
        protected override void OnVisualParentChanged(DependencyObject oldParent)
        {
            base.OnVisualParentChanged(oldParent);

            // Find ratio viewbox parent
            var adornedElement = AdornedElement;
            if (adornedElement != null)
            {
                // The viewbox child is looked up only here. Content placed outside a
                // RatioViewboxContainer keeps the window-relative position.
                var ratioViewboxContainer = DependencyObjectHelper.FindAncestor<RatioViewboxContainer>(this);
                if (ratioViewboxContainer != null) // getting viewbox container feed
                {
                    // Find first viewbox control in ratioViewboxContainer
                    var viewbox = DependencyObjectHelper.FindFirstVisualChildOfType<Viewbox>(ratioViewboxContainer);

                    // Assign the child of this viewbox, we will transform the adorner render position according to this child
                    m_firstNotScaledHost = viewbox.Child;
                }
            }

            // Cached on every parent change. While this is null, ArrangeOverride uses the fallback
            // rectangle.
            m_overlayWindow = Window.GetWindow(this);
        }

        private void OnAdornedElementIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            UpdateVisibility();
        }
        private void OnAdornedElementSizeChanged(object sender, SizeChangedEventArgs e)
        {
            UpdateVisibility();
        }


        // Position of the overlay is not relative to the same origin as the whole window, while most UIElements position
        // in WPF are relative to top left of the application Window. our overlay is placed in the main window, but has an
        // origin at the bottom left corner.
        //
        // To fix that, we'll simply displace the overlay around the postions of topleft point of the video tile in screen
        protected override Size ArrangeOverride(Size finalSize)
        {
            // Places the content over the video tile in coordinates that match where the overlay
            // is actually drawn. Without the offset, the content would sit at the adorner's own
            // origin rather than over the tile.
            var adornedElement = (FrameworkElement)AdornedElement;
            // Fallback used when the tile is not under a window, or the window has not been cached
            // yet. The content then covers the tile from the adorner's origin.
            var arrangeRect = new Rect(new Point(0, 0), adornedElement.RenderSize);
            var window = Window.GetWindow(adornedElement);
            // We only need toplevel windows
            if (m_overlayWindow != null && window != null && window.IsAncestorOf(adornedElement))
            {
                // This is the tile's top-left corner in window coordinates. For example, a tile
                // 100 px from the left and 50 px from the top of the window gives (100, 50).
                var transform = adornedElement.TransformToAncestor(window);
                var topLeft = transform.Transform(new Point(0, 0));
                // Inside a scaled viewbox, window coordinates are mapped into the space of the
                // unscaled child. If the viewbox scales by 2 with no offset, (100, 50) becomes
                // (50, 25). The check skips this when the host has left the window.
                if (m_firstNotScaledHost != null && m_firstNotScaledHost.IsDescendantOf(m_overlayWindow))
                {
                    var v = m_overlayWindow.TransformToDescendant(m_firstNotScaledHost);
                    topLeft = v.Transform(topLeft);
                }

                // Only the position is remapped. The size is the tile's unscaled actual size.
                arrangeRect = new Rect(topLeft.X, topLeft.Y, adornedElement.ActualWidth, adornedElement.ActualHeight);
            }

            try
            {
                // Status overlay drawn.
                m_contentPresenter.Arrange(arrangeRect);
            }
            catch (IndexOutOfRangeException) { }            
            // The adorner always reports the size it was given, whatever rectangle the content
            // received.
            return finalSize;
        }

        /// <summary>
        /// Gets the child visual specified by index position.
        /// </summary>
        /// <param name="index">Child visual.</param>
        /// <returns>A visual child at the specified index position.</returns>
        protected override Visual GetVisualChild(int index)
        {
            Visual result = null;

            // Out-of-range indexes return null instead of throwing. MeasureOverride skips null
            // children.
            if (index >= 0 && index < m_visuals.Count)
            {
                result = m_visuals[index];
            }

            return result;
        }

        /// <summary>
        /// Gets the number of visual child elements.
        /// </summary>
        protected override int VisualChildrenCount
        {
            get { return m_visuals.Count; }
        }

        /// <summary>
        /// Measures child elements and determines the desired size.
        /// </summary>
        /// <param name="constraint">Size to measure.</param>
        /// <returns>Desired size.</returns>
        protected override Size MeasureOverride(Size constraint)
        {
            var measureConstraint = constraint;
            // Without Stretch, the content is limited to the tile's rendered size, whatever the
            // layout offers.
            if (!Stretch)
            {
                measureConstraint = AdornedElement.RenderSize;
            }

            int numVisualChildren = VisualChildrenCount;
            for (int visualOffset = 0; visualOffset < numVisualChildren; ++visualOffset)
            {
                UIElement child = GetVisualChild(visualOffset) as UIElement;

                if (child != null)
                {
                    child.Measure(measureConstraint);
                }
            }

            // WPF does not accept an infinite desired size. With Stretch set and an unbounded
            // constraint, the adorner reports 0 x 0 while its children are still measured against
            // the infinite size.
            if (measureConstraint.Height == double.PositiveInfinity || measureConstraint.Width == double.PositiveInfinity)
            {
                measureConstraint = new Size(0, 0);
            }

            return measureConstraint;
        }

        /// <summary>
        /// The same drag arguments object is raised again on the tile rather than a copy. Handled
        /// arguments are never forwarded.
        /// </summary>
        private void ForwardEvent(DragEventArgs e)
        {
            if (!e.Handled && ForwardEvents)
            {
                m_element.RaiseEvent(e);
            }
        }

        /// <summary>
        /// Forwards mouse button events from the adorner to the adorned element.
        /// </summary>
        /// <param name="e">Event arguments.</param>
        private void ForwardEvent(MouseButtonEventArgs e)
        {
            // Button-specific events reach the tile when the forwarded generic event is cracked there.
            if (!e.Handled && ForwardEvents
                && e.RoutedEvent != MouseLeftButtonDownEvent && e.RoutedEvent != MouseLeftButtonUpEvent
                && e.RoutedEvent != MouseRightButtonDownEvent && e.RoutedEvent != MouseRightButtonUpEvent)
            {
                // Fresh arguments are built so the tile gets its own routing pass, with this
                // adorner as the source.
                var args = new MouseButtonEventArgs(e.MouseDevice, e.Timestamp, e.ChangedButton);
                args.RoutedEvent = e.RoutedEvent;
                args.Source = this;

                // The count is copied only for multi-clicks, so double-click handlers on the tile
                // still see it. If the property lookup fails, the forwarded event carries the
                // constructor's count.
                if (e.ClickCount != 1)
                {
                    // NOTE:
                    // -----
                    // Per WPF spec, "ClickCount" property of MouseButtonEventArgs
                    // cannot be set the instance created externally. Thence we do this for hack.
                    var propClickCount = typeof(MouseButtonEventArgs).GetProperty("ClickCount");
                    if (propClickCount != null)
                    {
                        propClickCount.SetValue(args, e.ClickCount, null);
                    }
                }

                m_element.RaiseEvent(args);
            }
        }

        /// <summary>
        /// Forwards mouse events from the adorner to the adorned element.
        /// </summary>
        /// <param name="e">Event arguments.</param>
        private void ForwardEvent(MouseEventArgs e)
        {
            if (!e.Handled && ForwardEvents)
            {
                // Only the device and timestamp are carried over, together with the same routed
                // event.
                var args = new MouseEventArgs(e.MouseDevice, e.Timestamp);
                args.RoutedEvent = e.RoutedEvent;
                args.Source = this;

                m_element.RaiseEvent(args);
            }
        }

        /// <summary>
        /// Forwards mouse wheel events from the adorner to the adorned element.
        /// </summary>
        /// <param name="e">Event arguments.</param>
        private void ForwardEvent(MouseWheelEventArgs e)
        {
            if (!e.Handled && ForwardEvents)
            {
                // Delta is copied so scrolling over the overlay scrolls the tile by the same
                // amount.
                var args = new MouseWheelEventArgs(e.MouseDevice, e.Timestamp, e.Delta);
                args.RoutedEvent = e.RoutedEvent;
                args.Source = this;

                m_element.RaiseEvent(args);
            }
        }

        private void SetBindings()
        {
            // Two-way, so Content and the presenter's content stay equal whichever side is set.
            var contentBinding = new Binding
            {
                Source = m_contentPresenter,
                Mode = BindingMode.TwoWay,
                Path = new PropertyPath(ContentPresenter.ContentProperty)
            };
            var contentBindingExpression = SetBinding(ContentProperty, contentBinding);

            // Two-way with the tile, so disabling either one disables the other.
            var isEnabledBinding = new Binding
            {
                Source = m_element,
                Mode = BindingMode.TwoWay,
                Path = new PropertyPath(IsEnabledProperty)
            };
            var isEnabledBindingExpression = SetBinding(IsEnabledProperty, isEnabledBinding);
        }

        /// <summary>
        /// Public so callers can re-sync visibility after changes the two subscribed events do not
        /// report. Only IsVisible counts, not whether the tile is covered.
        /// </summary>
        public void UpdateVisibility()
        {
            var visibility = Visibility.Collapsed;

            bool isHostVisible = m_element.IsVisible;
            if (isHostVisible)
            {
                visibility = Visibility.Visible;
            }

            //Overlay visibility is set depending on whether host element visibility property (even if host element is visible behind another element, overlay will be displayed).
            Visibility = visibility;
        }
        #endregion
    }
    }
}
