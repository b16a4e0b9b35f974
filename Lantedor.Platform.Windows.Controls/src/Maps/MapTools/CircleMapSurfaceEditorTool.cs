using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using Lantedor.Mapping.Interface;
using Lantedor.Platform.Interfaces.LicensePlateManagement;
using Lantedor.Platform.Windows.Controls.Maps.MapTools.Interfaces;
using Lantedor.Windows.Controls.SurfaceEditor;
using Lantedor.Windows.Controls.SurfaceEditor.Adorners;

namespace Lantedor.Platform.Windows.Controls.Maps.MapTools
{
    /// <summary>
    /// Editing tool that lets the operator drag out a circle on the map surface; the circle is
    /// grown from the press point and handed to the owner on mouse up.
    /// </summary>
    [Guid("1CA5724B-5685-4381-B909-6BFA5DA68290")]
    public class CircleMapSurfaceEditorTool : Lantedor.Windows.Controls.SurfaceEditor.Tools.BaseSurfaceEditorTool, IMapSurfaceEditorTool
    {
        /// <summary> The fill opacity. </summary>
        private readonly double m_fillOpacity = 0.75;

        /// <summary> Brush of the fill. </summary>
        private readonly Brush m_polygonFill = Brushes.Green;

        /// <summary> Brush of the stroke. </summary>
        private readonly Brush m_polygonStroke = Brushes.Blue;

        private Type m_toolItemType = typeof(Ellipse);
        private Type m_defaultFinalToolItemType = typeof(Ellipse);
        private Ellipse m_activeCircle;
        private AdornerLayer m_adornmentLayer;
        private UIElement m_elementBeingDragged;
        private bool m_isActiveShapeSelected;

        /// <summary> The element being dragged. </summary>
        public override UIElement ElementBeingDragged
        {
            // Returns null whenever the owner disallows dragging, even if an element was stored
            // earlier.
            get
            {
                if (!Owner.AllowDragging)
                {
                    return null;
                }
                return m_elementBeingDragged;
            }
            set
            {
                // The previous element always gives up mouse capture before the new value is
                // considered, so capture is never left on a stale element.
                if (m_elementBeingDragged != null)
                {
                    m_elementBeingDragged.ReleaseMouseCapture();
                }
                // With dragging disabled nothing is captured and the stored element is cleared.
                if (!Owner.AllowDragging)
                {
                    m_elementBeingDragged = null;
                    return;
                }
                // Only elements marked as draggable take capture; any other value, including null,
                // clears the dragged element.
                if (SurfaceEditor.GetCanBeDragged(value))
                {
                    m_elementBeingDragged = value;
                    m_elementBeingDragged.CaptureMouse();
                }
                else
                {
                    m_elementBeingDragged = null;
                }
            }
        }

        /// <summary> Gets the owner of this object. </summary>
        public MapSurfaceEditor MapOwner
        {
            get
            {
                return Owner as MapSurfaceEditor;
            }
        }

        /// <summary> Gets or sets the type of the tool item. </summary>
        public override Type ToolItemType
        {
            get
            {
                return m_toolItemType;
            }
            set
            {
                m_toolItemType = value;
            }
        }

        /// <summary> Gets the circle being initialized. </summary>
        protected Ellipse ActiveCircle
        {
            get
            {
                return m_activeCircle;
            }
        }

        /// <summary> Gets a value indicating whether a circle is being initialized. </summary>
        protected bool IsEllipseInitializing
        {
            get
            {
                return m_activeCircle != null;
            }
        }

        /// <summary> Gets the layer. </summary>
        protected AdornerLayer Layer
        {
            get
            {
                // The adorner layer is looked up once and cached; it stays null if the owner has
                // no adorner layer above it, and every adorner helper checks for that.
                return m_adornmentLayer ?? (m_adornmentLayer = AdornerLayer.GetAdornerLayer(Owner));
            }
        }

        /// <summary> Gets or sets a value indicating whether this instance is selected. </summary>
        protected bool IsActiveShapeSelected
        {
            get
            {
                // Selection is reported only while there is an active item, so a stale flag reads
                // as false once nothing is selected or being drawn.
                return GetActiveItem() != null && m_isActiveShapeSelected;
            }
            set
            {
                var activeItem = GetActiveItem();
                var ellipse = GetEllipse();
                // The flag can only become true when the active item is an ellipse.
                m_isActiveShapeSelected = ellipse != null && value;

                if (m_isActiveShapeSelected)
                {
                    // Anchor points are attached to the active item each time the flag is set to
                    // true.
                    AddAdorner(new AnchorPointsAdorner(activeItem, ellipse));
                }
            }
        }


        /// <summary>
        ///     Creates a new instance of the CircleMapSurfaceEditorTool class.
        /// </summary>
        /// <param name="owner"> The owner. </param>
        public CircleMapSurfaceEditorTool(MapSurfaceEditor owner) : base(owner)
        {
        }

        /// <summary>
        /// Adds a text shape to a specified shape <see cref="Lantedor.Platform.Windows.Controls.Maps.MapTools.CircleMapSurfaceEditorTool" />
        /// </summary>
        /// <param name="shape"> The shape. </param>
        /// <param name="text"> The text. </param>
        public void AddText(Shape shape, string text)
        {
            // Missing shape, layer or text leaves the shape unlabelled without raising an error.
            if (shape == null || Layer == null || text == null)
                return;

            var adorner = GetAdorner<CircleTextShapeAdorner>(shape);

            // One text adorner per shape: an existing one is reused and only its text is replaced.
            if (adorner == null)
            {
                adorner = new CircleTextShapeAdorner(shape);
                Layer.Add(adorner);
            }

            shape.SetValue(TextShapeAdorner.TextProperty, text);
        }

        /// <summary>
        ///     Adding a new region to mapSurfaceEditor <see cref="Lantedor.Platform.Windows.Controls.Maps.MapTools.CircleMapSurfaceEditorTool" />
        /// </summary>
        /// <param name="guid"> The unique ID </param>
        /// <param name="polygon"> The polygon </param>
        public void AddRegion(Guid guid, IPolygon polygon)
        {
        }

        /// <summary>
        /// Adjusts the pixels relative to map engine. <see cref="Lantedor.Platform.Windows.Controls.Maps.MapTools.CircleMapSurfaceEditorTool" />
        /// </summary>
        /// <param name="region"> Target region </param>
        /// <param name="mapEngine"> Current map engine </param>
        public void AdjustPixelsRelativeToMapEngine(CartesianShape region, IMapEngine mapEngine)
        {
        }

        /// <summary> Begin the edition of the map custom element. </summary>
        /// <seealso cref="M:Lantedor.Platform.Windows.Controls.Maps.MapTools.Interfaces.IMapSurfaceEditorTool.BeginMapEdition()" />
        public void BeginMapEdition()
        {
            MapOwner.Background = Brushes.Transparent;
            // The cross cursor is not set while the map is panning.
            if (!MapOwner.IsPanning)
            {
                MapOwner.Cursor = Cursors.Cross;
            }
        }

        /// <summary> Ends the edition the map custom element. </summary>
        /// <seealso cref="M:Lantedor.Platform.Windows.Controls.Maps.MapTools.Interfaces.IMapSurfaceEditorTool.EndMapEdition()" />
        public void EndMapEdition()
        {
            // Clearing the creation type stops further clicks from starting a new circle until a
            // type is chosen again.
            MapOwner.CreateElementType = null;
            MapOwner.Background = null;
            MapOwner.Cursor = Cursors.Arrow;
        }

        /// <summary>
        ///     Create and insert an item as specified by mouseDown
        /// </summary>
        /// <param name="mousePosition"> The location of the mouse. </param>
        /// <param name="source"> The DependencyObject source. </param>
        public void CreateAndInsertItem(Point mousePosition, DependencyObject source)
        {
            // The earlier origin is kept so a second press during initialization can size the
            // circle from the distance between the two presses.
            var previousPosition = m_ptCursorOrigin;

            m_ptCursorOrigin = mousePosition;

            if (IsEllipseInitializing)
            {
                var ellipse = ActiveCircle;
                // Only the horizontal distance counts; e.g. presses at X=100 and X=160 give a
                // width and height of 60.
                var radius = Math.Abs(previousPosition.X - m_ptCursorOrigin.X);
                ellipse.Width = radius;
                ellipse.Height = radius;
                return;
            }
            else
            {
                UIElement source1;

                if (Owner is MapSurfaceEditor)
                {
                    var owner = Owner as MapSurfaceEditor;
                    // On the map surface, the hit element is the topmost child, by highest Z
                    // index, that is directly under the mouse.
                    source1 = owner.Children.Cast<UIElement>().OrderByDescending(Panel.GetZIndex).FirstOrDefault(element => element.IsMouseDirectlyOver);
                }
                else
                {
                    source1 = Owner.FindCanvasChild(source);
                }

                if (source1 != null)
                {
                    // Clicking an existing element starts a circle only when a creation type is
                    // set; otherwise the press does nothing here.
                    if (Owner.CreateElementType != null)
                    {
                        InitializeNewEllipse();
                    }
                }
                else
                {
                    // Clicking empty surface drops any drag in progress before starting the new
                    // circle.
                    ElementBeingDragged = null;
                    InitializeNewEllipse();
                }
            }

            Owner.Focus();
        }

        /// <summary> Initializes a new ellipse. </summary>
        protected void InitializeNewEllipse()
        {
            // Adorners are stripped from every child so that only the new circle shows editing
            // handles.
            foreach (UIElement child in Owner.Children)
            {
                RemoveAdorners(child);
            }
            // A circle that is already initializing is kept; no second one is created.
            if (ActiveCircle == null)
            {
                Ellipse ellipse = InitializeActiveShape();
                if (ellipse != null)
                {
                    m_activeCircle = ellipse;
                    // The circle starts with no size, anchored at the press point; mouse moves
                    // then centre it there.
                    Canvas.SetLeft(ellipse, m_ptCursorOrigin.X);
                    Canvas.SetTop(ellipse, m_ptCursorOrigin.Y);
                }
            }
        }

        /// <summary> Removes the adorners described by adornedElement. </summary>
        /// <param name="adornedElement"> The adorned element. </param>
        protected void RemoveAdorners(UIElement adornedElement)
        {
            if (Layer != null && adornedElement != null && IsTypeSupported(adornedElement.GetType()))
            {
                var adorners = Layer.GetAdorners(adornedElement);
                if (adorners != null)
                {
                    foreach (var adorner in adorners)
                    {
                        // Text labels are kept on the element; every other adorner is removed.
                        if (!(adorner is TextShapeAdorner))
                        {
                            Layer.Remove(adorner);
                        }
                        // Anchor-point adorners also have their move handler detached so removed
                        // handles no longer report changes.
                        if (adorner is AnchorPointsAdorner)
                        {
                            UnsubscribeAdornerEvents(adorner.AdornedElement);
                        }
                    }
                }
            }
        }

        /// <summary> Creates an item. </summary>
        /// <returns> The new item. </returns>
        public UIElement CreateItem()
        {
            UIElement element = null;
            if (ToolItemType != null)
            {
                // Returns the circle being drawn, or null when none is in progress.
                element = ActiveCircle;
            }
            return element;
        }

        /// <summary> Gets the active item. </summary>
        /// <returns>
        ///     The active item.
        /// </returns>
        public override UIElement GetActiveItem()
        {
            if (!IsEllipseInitializing)
            {
                // Outside of drawing, the owner's selected item is the active one.
                return Owner.SelectedItem;
            }
            return ActiveCircle;
        }

        /// <summary> Query if 'type' is type supported. </summary>
        /// <param name="type"> The type. </param>
        /// <returns>
        ///     <c>true</c> if type supported; otherwise <c>false</c>
        /// </returns>
        public virtual bool IsTypeSupported(Type type)
        {
            // Both the current tool item type and the default ellipse type are accepted, so
            // ellipses still count after the tool item type is changed.
            return type == ToolItemType || type == m_defaultFinalToolItemType;
        }

        /// <summary>
        ///     Event called when an element has been created.
        /// </summary>
        /// <param name="element"> The target element </param>
        public void OnCreated(UIElement element)
        {
            if (element is Ellipse)
            {
                // Each new circle gets a generated name shown as its label.
                var name = Owner.AutoGenerateElementName();
                AddText(element as Shape, name);
            }
        }

        /// <summary>
        ///     Event called when an element has changed.
        /// </summary>
        /// <param name="isInProgress"> In-place flag. </param>
        public void OnModified(bool isInProgress)
        {
        }

        /// <summary> Refreshes the surface. </summary>
        public void RefreshSurface()
        {
            var map = MapOwner.MapEngine;
        }

        /// <summary> Adds an adorner. </summary>
        /// <param name="adorner"> The adorner. </param>
        protected void AddAdorner(Adorner adorner)
        {
            if (Layer != null && adorner != null)
            {
                // Null when the adorner is not an anchor-points adorner; event wiring is then
                // skipped.
                AnchorPointsAdorner anchor = adorner as AnchorPointsAdorner;

                // Only one adorner can be attached to an element
                var adorners = Layer.GetAdorners(Owner);
                if (adorners != null)
                {
                    Layer.Remove(adorner);

                    if (anchor != null)
                    {
                        UnsubscribeAdornerEvents(anchor.AdornedElement);
                    }
                }

                // The adorner is added even when the owner has no adorners yet.
                Layer.Add(adorner);

                if (anchor != null)
                {
                    SubscribeAdornerEvents(anchor.AdornedElement);
                }
            }
        }

        /// <summary> Creates an element. </summary>
        /// <param name="canvasChildren"> [out] The element added to the canvas. </param>
        /// <param name="ellipse">        [out] Type of shape on the canvas. </param>
        protected virtual void CreateElement(out UIElement canvasChildren, out Ellipse ellipse)
        {
            // Yields null when the tool item type is not an ellipse, in which case nothing is
            // added to the owner.
            ellipse = Activator.CreateInstance(ToolItemType) as Ellipse;
            if (ellipse != null)
            {
                ellipse.StrokeThickness = 3;
                ellipse.Stroke = m_polygonStroke;
                ellipse.Opacity = m_fillOpacity;
            }
            canvasChildren = ellipse;
        }

        /// <summary> Gets an adorner. </summary>
        /// <typeparam name="T"> Generic type parameter. </typeparam>
        /// <param name="adornedElement"> The adorned element. </param>
        /// <returns> The adorner. </returns>
        protected T GetAdorner<T>(UIElement adornedElement) where T : Adorner
        {
            if (Layer != null && adornedElement != null)
            {
                var adorners = Layer.GetAdorners(adornedElement);
                if (adorners != null)
                {
                    // Only the first adorner of the requested type is returned.
                    return adorners.OfType<T>().FirstOrDefault();
                }
            }

            return null;
        }

        /// <summary> Gets the ellipse. </summary>
        /// <returns> The ellipse. </returns>
        protected Ellipse GetEllipse()
        {
            return GetEllipse(GetActiveItem());
        }

        /// <summary> Gets the ellipse. </summary>
        /// <param name="element"> The element. </param>
        /// <returns> The ellipse. </returns>
        protected virtual Ellipse GetEllipse(UIElement element)
        {
            return element as Ellipse;
        }

        /// <summary> Initializes the active shape. </summary>
        /// <returns> The active shape. </returns>
        protected virtual Ellipse InitializeActiveShape()
        {
            // No shape is created unless the owner has a creation type set.
            if (Owner.CreateElementType != null)
            {
                Ellipse ellipse = null;
                UIElement canvasChildren = null;
                try
                {
                    CreateElement(out canvasChildren, out ellipse);
                    if (ellipse != null)
                    {
                        // The element joins the owner's children only if creation produced an
                        // ellipse.
                        Owner.Children.Add(canvasChildren);
                    }
                }
                catch (Exception)
                {
                }
                // Any exception during creation leaves the ellipse null, so the owner is not
                // switched into initializing mode.
                if (ellipse != null)
                {
                    // Marks the owner as busy drawing until mouse up clears the flag.
                    Owner.IsInitializingShape = true;
                    AddAdorner(new ConnectionPointAdorner(canvasChildren, ellipse));
                }
                return ellipse;
            }
            return null;
        }

        /// <summary> Subscribe adorner events. </summary>
        /// <param name="adornedElement"> The adorned element. </param>
        private void SubscribeAdornerEvents(UIElement adornedElement)
        {
            var anchorPointsAdorner = GetAdorner<AnchorPointsAdorner>(adornedElement);
            // Events are wired only while the active shape is selected, so anchors on unselected
            // shapes do not report moves.
            if (adornedElement != null && anchorPointsAdorner != null && IsActiveShapeSelected)
            {
                anchorPointsAdorner.AdornersMoved += OnAdornerMoved;
            }
        }

        /// <summary> Unsubscribe adorner events. </summary>
        /// <param name="adornedElement"> The adorned element. </param>
        private void UnsubscribeAdornerEvents(UIElement adornedElement)
        {
            var anchorPointsAdorner = GetAdorner<AnchorPointsAdorner>(adornedElement);
            // Uses the same condition as subscription, so a handler is only removed where it could
            // have been added.
            if (adornedElement != null && anchorPointsAdorner != null && IsActiveShapeSelected)
            {
                anchorPointsAdorner.AdornersMoved -= OnAdornerMoved;
            }
        }

        /// <summary> Gets a text of an element. </summary>
        /// <param name="oldLabel"> The old label. </param>
        /// <param name="newLabel"> The new label. </param>
        public override void OnActiveElementLabelChanged(string oldLabel, string newLabel)
        {
            if (Owner.ActiveItem == null || Layer == null)
            {
                return;
            }

            // The label lookup uses the active item, while a newly created adorner is built from
            // the selected item.
            var adorner = GetAdorner<CircleTextShapeAdorner>(Owner.ActiveItem);
            if (adorner == null)
            {
                adorner = new CircleTextShapeAdorner(Owner.SelectedItem as Shape, GetEllipse());
                Layer.Add(adorner);
            }

            // The new label is set even when a text adorner already existed.
            Owner.ActiveItem.SetValue(TextShapeAdorner.TextProperty, newLabel);
        }

        /// <summary> Processes the mouse left button down. </summary>
        /// <param name="e"> Mouse button event information. </param>
        public override void OnPreviewMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            // The press is consumed here before the base class sees it.
            CreateAndInsertItem(e.GetPosition(Owner), e.Source as DependencyObject);
            e.Handled = true;

            // We don't want to start a drag operation after creating a shape
            UIElement draggingElement = m_panningInfo.DraggingElement;

            base.OnPreviewMouseLeftButtonDown(e);

            m_panningInfo.DraggingElement = draggingElement;
        }

        /// <summary> Processes the mouse move. </summary>
        /// <param name="e"> Mouse event information. </param>
        public override void OnPreviewMouseMove(MouseEventArgs e)
        {
            if (IsEllipseInitializing)
            {
                var mousePosition = e.GetPosition(Owner);
                var ellipse = ActiveCircle;
                // The radius is the horizontal distance from the press point; e.g. a press at
                // (100,100) and the mouse at X=130 give a 60×60 circle whose top-left is (70,70).
                var radius = Math.Abs(mousePosition.X - m_ptCursorOrigin.X);

                Canvas.SetLeft(ellipse, m_ptCursorOrigin.X - radius);
                Canvas.SetTop(ellipse, m_ptCursorOrigin.Y - radius);
                ellipse.Width = radius * 2;
                ellipse.Height = radius * 2;

            }
        }

        /// <summary> Processes the mouse left button up. </summary>
        /// <param name="e"> Mouse button event information. </param>
        public override void OnPreviewMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            if (m_activeCircle != null)
            {
                // Creation finishes on button up: the initializing flag is cleared before the
                // owner is told about the new circle, and the active circle is released so the
                // next press starts a new one.
                Owner.IsInitializingShape = false;
                Owner.OnCreated(m_activeCircle);
                Owner.Cursor = Cursors.Arrow;
                m_activeCircle = null;
            }
        }

        private void OnAdornerMoved(object sender, EventArgs e)
        {
            // Any anchor move is forwarded to the owner as a modification.
            Owner.OnModified();
        }

    }
}
