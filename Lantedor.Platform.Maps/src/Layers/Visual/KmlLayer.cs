/*
 * Draws KML map visuals in a layer and shows a bubble popup with the name and description of the
 * visual under the mouse. PerformHitTest closes this layer's popup, hit-tests the layer at the
 * mouse position and opens the popup for the first named IVisualIdentity it meets. Mouse handlers
 * on both the layer and the map engine watch for a drag, and hit tests are skipped while the left
 * button moves the map. The static IsIdentityPopupOpened flag is shared by every KmlLayer: while
 * it is set, no layer opens another popup. It is cleared when the popup closes, when the marker
 * control hides it, and when a layer is initialized.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;

using Lantedor.Mapping.Controls;
using Lantedor.Mapping.Interface;
using Lantedor.Mapping.Interface.Layers;
using Lantedor.Platform.Maps.Layers.Controls;
using Lantedor.Windows.Controls;
using Lantedor.Windows.Data.Converters;

namespace Lantedor.Platform.Maps.Layers.Visual
{
    /// <summary>
    /// Represents a map layer for KML items.
    /// </summary>
    public class KmlLayer : MapVisualsLayer
    {
        /// <summary>
        /// Created on first use in ShowIdentityPopup and reused afterwards; PerformHitTest closes
        /// it before each new hit test.
        /// </summary>
        private BubblePopup m_popupIdentity;
        /// <summary>
        /// Content of the popup, also created once and refilled with the name and description of
        /// each hit visual.
        /// </summary>
        private MarkerIdentityCtl m_markerCtl;
        /// <summary>
        /// True once the mouse has moved with the left button pressed since the last mouse down;
        /// while true, PerformHitTest does nothing, so dragging the map opens no popup.
        /// </summary>
        private bool m_isMoving;

        /// <summary>
        /// Gets or sets a value indicating whether identity popup is opened.
        /// </summary>
        public static bool IsIdentityPopupOpened { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is used in the designer.
        /// </summary>
        public bool IsInDesigner { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="KmlLayer"/> class.
        /// </summary>
        public KmlLayer()
        {
            IsHitTestVisible = true;
            VisibilityMode = LayerVisibilityMode.Always;
            Priority = -100;
        }

        /// <summary>
        /// A mouse down on the map engine starts a new gesture, so hit tests are allowed again
        /// until a drag is seen.
        /// </summary>
        private void OnMapEngineMouseDown(object sender, HandledEventArgs handledEventArgs)
        {
            m_isMoving = false;
        }

        private void OnMapEngineMouseMove(object sender, MapMouseEventArgs e)
        {
            // Only the first move with the button down matters; the flag then stays set until the
            // next mouse down.
            if (m_isMoving == false)
            {
                // If left button is pressed
                if (System.Windows.Input.Mouse.LeftButton == MouseButtonState.Pressed)
                {
                    m_isMoving = true;
                }
            }
        }

        #region Private

        #region Overrides

        /// <summary>
        /// Filter for VisualTreeHelper.HitTest: a UIElement that is not visible is skipped along
        /// with its whole subtree, and everything else is tested.
        /// </summary>
        public HitTestFilterBehavior HitTestFilter(DependencyObject target)
        {
            // Ignore hidden elements
            if (target is UIElement uiElement && uiElement.IsVisible == false)
            {
                return HitTestFilterBehavior.ContinueSkipSelfAndChildren;
            }

            return HitTestFilterBehavior.Continue;
        }

        /// <summary>
        /// Result callback: it stops at the first hit visual that implements IVisualIdentity with a
        /// non-empty Name and opens the popup for it. Unnamed or other visuals let the walk go on,
        /// and a hidden layer never stops it.
        /// </summary>
        private HitTestResultBehavior HitTestCallback(HitTestResult result)
        {
            if (result == null || IsVisible == false)
            {
                return HitTestResultBehavior.Continue;
            }

            IVisualIdentity visualIdentity = result.VisualHit as IVisualIdentity;

            if (visualIdentity != null)
            {
                if (!string.IsNullOrEmpty(visualIdentity.Name))
                {
                    Point point = Mouse.GetPosition(this);

                    // A zero-size rectangle at the mouse point anchors the popup there, relative
                    // to this layer as its placement target.
                    Rect placement = new Rect(point.X, point.Y, 0, 0);
                    ShowIdentityPopup(visualIdentity, placement);
                    return HitTestResultBehavior.Stop;
                }
            }

            return HitTestResultBehavior.Continue;
        }

        /// <summary>
        /// Performs a hit test with the mouse position.
        /// </summary>
        /// <remarks>Made public to be used by the bullet events.</remarks>
        public void PerformHitTest()
        {
            // Guards run in order: a hidden layer, use in the designer, then an ongoing drag each
            // end the call before the popup is touched.
            if (!IsVisible)
            {
                return;
            }

            // No hit test in designer
            if (IsInDesigner)
            {
                return;
            }

            // Causing lag in EventsLogODMap with much more events
            // And this should not be used because logic flow changed so long time ago
            if (m_isMoving)
            {
                return;
            }

            // Closes the popup from the previous hit, so if nothing named is hit below, no popup
            // of this layer stays open.
            if (m_popupIdentity != null)
            {
                m_popupIdentity.IsOpen = false;
            }

            Point point = Mouse.GetPosition(this);

            // Hit-tests this layer's visual tree at the mouse point, with HitTestFilter pruning
            // branches and HitTestCallback picking the visual.
            VisualTreeHelper.HitTest(this,
                HitTestFilter,
                HitTestCallback,
                new PointHitTestParameters(point));
        }

        /// <summary>
        /// Clears the shared flag so any KmlLayer can open a popup again.
        /// </summary>
        private void OnIdentityPopupClosed(object sender, System.EventArgs e)
        {
            IsIdentityPopupOpened = false;
        }

        /// <summary>
        /// Clears all drawings and bindings
        /// </summary>
        public override void Clear()
        {
            base.Clear();
            // Also drops the visibility binding set by MakeBinding, besides the drawings the base
            // class removes.
            ClearBinding();
        }

        public override void Initialize(IMapEngine mapEngine)
        {
            // Runs before base.Initialize replaces MapEngine, so the handlers come off the
            // previous engine and a repeated Initialize does not subscribe twice.
            UnsubscribeMapEngine();

            base.Initialize(mapEngine);
            // Replaces the true set in the constructor once an engine is attached.
            IsHitTestVisible = false;
            // Clears the shared flag so a flag left set does not block new popups.
            IsIdentityPopupOpened = false;

            // Runs after base.Initialize, so the handlers attach to the new engine.
            SubscribeMapEngine();
        }

        /// <summary>
        /// Makes the binding with the given map layer.
        /// </summary>
        /// <param name="mapLayer">The layer to make bind visibility.</param>
        public void MakeBinding(MapLayer mapLayer)
        {
            // Removes any earlier binding so that only the given layer drives visibility.
            ClearBinding();
            BindingOperations.ClearBinding(this, VisibilityProperty);

            // Visibility follows the given layer's IsActive through BoolToVisibilityConverter,
            // with that layer as the binding source, so later changes to IsActive update this
            // layer.
            Binding bindVisibilityLayer = new Binding("IsActive")
            {
                Source = mapLayer,
                Converter = new BoolToVisibilityConverter()
            };

            BindingOperations.SetBinding(this, VisibilityProperty, bindVisibilityLayer);
        }

        /// <summary>
        /// Clears the visibility binding.
        /// </summary>
        public void ClearBinding()
        {
            BindingOperations.ClearBinding(this, VisibilityProperty);
        }

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);
            // A click on the layer itself also starts a new gesture, as OnMapEngineMouseDown does
            // for the engine.
            m_isMoving = false;
        }

        /// <summary>
        /// Tracks whether the map is being dragged with the left button.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);

            // Same drag detection as OnMapEngineMouseMove, for moves over the layer itself.
            if (!m_isMoving)
            {
                // If left button is pressed
                if (Mouse.LeftButton == MouseButtonState.Pressed)
                {
                    m_isMoving = true;
                }
            }
        }

        #endregion Overrides

        /// <summary>
        /// Does nothing while the shared flag is set, so an open popup of any KmlLayer is not
        /// replaced. Otherwise it fills the marker control and opens the popup at the given
        /// placement.
        /// </summary>
        private void ShowIdentityPopup(IVisualIdentity identity, Rect placement)
        {
            if (IsIdentityPopupOpened)
            {
                return;
            }

            IsIdentityPopupOpened = true;

            if (m_markerCtl == null)
            {
                m_markerCtl = new MarkerIdentityCtl();
            }

            m_markerCtl.MarkerName = identity.Name;
            m_markerCtl.MarkerDescription = identity.Description;
            // When the control hides, OnIdentityPopupHiden closes the popup and clears the flag.
            m_markerCtl.Hiden += OnIdentityPopupHiden;

            if (m_popupIdentity == null)
            {
                // With zero offsets and auto offset off, the bubble appears up and to the right of
                // the placement rectangle, relative to this layer and without an arrow.
                m_popupIdentity = new BubblePopup()
                {
                    BubbleContent = m_markerCtl,
                    HorizontalOffset = 0,
                    VerticalOffset = 0,
                    IsAutoOffset = false,
                    DesiredPosition = BubblePosition.UpRight,
                    Placement = PlacementMode.Relative,
                    IsArrowVisible = false,
                    PlacementTarget = this
                };

                // The wheel and Closed handlers are attached once, when the popup is created, and
                // are removed in Dispose.
                m_popupIdentity.MouseWheel += OnIdentityMouseWheel;
                m_popupIdentity.Closed += OnIdentityPopupClosed;
            }

            if (m_popupIdentity != null)
            {
                // The placement is set on every call because the same popup object is reused for
                // each hit.
                m_popupIdentity.PlacementRectangle = placement;
                m_popupIdentity.IsOpen = true;
            }
        }

        /// <summary>
        /// Any positive delta zooms in by one step, and zero or a negative delta zooms out; Delta
        /// 120 calls ZoomIn, Delta -120 calls ZoomOut.
        /// </summary>
        private void OnIdentityMouseWheel(object sender, MouseWheelEventArgs args)
        {
            if (this.MapEngine == null)
            {
                return;
            }

            if (args.Delta > 0)
            {
                this.MapEngine.ZoomIn();
            }
            else
            {
                this.MapEngine.ZoomOut();
            }
        }

        /// <summary>
        /// Called by the marker control; it clears the flag directly as well as closing the popup.
        /// </summary>
        private void OnIdentityPopupHiden()
        {
            m_popupIdentity.IsOpen = false;
            IsIdentityPopupOpened = false;
        }

        /// <summary>
        /// Subscribes to map engine mouse move & down events
        /// </summary>
        private void SubscribeMapEngine()
        {
            // Skipped when no engine is attached; Initialize calls it after base.Initialize has
            // set the engine.
            if (MapEngine != null)
            {
                MapEngine.MouseDown += OnMapEngineMouseDown;
                MapEngine.MouseMove += OnMapEngineMouseMove;
            }
        }

        /// <summary>
        /// Unsubscribes to map engine mouse move & down events
        /// </summary>
        private void UnsubscribeMapEngine()
        {
            if (MapEngine != null)
            {
                MapEngine.MouseDown -= OnMapEngineMouseDown;
                MapEngine.MouseMove -= OnMapEngineMouseMove;
            }
        }

        #endregion Private

        /// <summary>
        /// Engine handlers are removed before base.Dispose. Clear, which also drops the visibility
        /// binding, and the removal of the popup and control handlers run after it.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                UnsubscribeMapEngine();
            }

            base.Dispose(disposing);

            if (disposing)
            {
                Clear();

                if (m_markerCtl != null)
                {
                    m_markerCtl.Hiden -= OnIdentityPopupHiden;
                }

                if (m_popupIdentity != null)
                {
                    m_popupIdentity.Closed -= OnIdentityPopupClosed;
                    m_popupIdentity.MouseWheel -= OnIdentityMouseWheel;
                }
            }
        }
    }
}
