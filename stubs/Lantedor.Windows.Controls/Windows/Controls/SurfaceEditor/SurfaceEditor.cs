// Stand-in for Lantedor.Windows.Controls.SurfaceEditor.SurfaceEditor (host platform's canvas whose children are selected, moved and resized with tools, assembly Lantedor.Windows.Controls).
using System;
using System.Windows;
using System.Windows.Controls;
using Lantedor.Windows.Controls.SurfaceEditor.Thumbs;

namespace Lantedor.Windows.Controls.SurfaceEditor
{
    public class SurfaceEditor : Canvas
    {
        public event EventHandler<MovedEventArgs> SelectedElementMoved;

        public event EventHandler<ResizedEventArgs> SelectedElementResized;

        public bool IsElementSizeCoercionEnabled { get; set; }

        public bool GiveFocusToManipulatedElement { get; set; }

        public bool AllowDragging { get; set; }

        public bool IsInitializingShape { get; set; }

        public Type CreateElementType { get; set; }

        public UIElement SelectedItem { get; set; }

        public UIElement ActiveItem { get; set; }

        public virtual void OnSelectedElementMoved(MovedEventArgs e)
        {
            SelectedElementMoved?.Invoke(this, e);
        }

        public virtual void OnSelectedElementResized(ResizedEventArgs e)
        {
            SelectedElementResized?.Invoke(this, e);
        }

        /// <summary>Whether an element may be dragged on the surface (attached property, true by default).</summary>
        public static readonly DependencyProperty CanBeDraggedProperty = DependencyProperty.RegisterAttached(
            "CanBeDragged", typeof(bool), typeof(SurfaceEditor), new PropertyMetadata(true));

        public static bool GetCanBeDragged(DependencyObject element)
        {
            return element != null && (bool)element.GetValue(CanBeDraggedProperty);
        }

        /// <summary>When true, the current selection is kept whatever element is clicked.</summary>
        public bool? IsForcedSelection { get; set; }

        /// <summary>Raised with the new element as sender when a tool has created it.</summary>
        public event EventHandler Created;

        /// <summary>Raised when a tool has changed an element.</summary>
        public event EventHandler Modified;

        public virtual void OnCreated(UIElement element)
        {
            Created?.Invoke(element, EventArgs.Empty);
        }

        public virtual void OnModified()
        {
            Modified?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>The child of this surface that holds the source (the source itself when it is a child), or null.</summary>
        public UIElement FindCanvasChild(DependencyObject source)
        {
            while (source != null)
            {
                var element = source as UIElement;
                if (element != null && Children.Contains(element))
                {
                    return element;
                }
                source = System.Windows.Media.VisualTreeHelper.GetParent(source) ?? LogicalTreeHelper.GetParent(source);
            }
            return null;
        }

        /// <summary>A name no child of the surface has yet: "Element" followed by the first free number.</summary>
        public string AutoGenerateElementName()
        {
            var names = new System.Collections.Generic.HashSet<string>();
            foreach (var child in Children)
            {
                if (child is FrameworkElement framework && !string.IsNullOrEmpty(framework.Name))
                {
                    names.Add(framework.Name);
                }
            }
            int number = 1;
            while (names.Contains("Element" + number))
            {
                number++;
            }
            return "Element" + number;
        }

        /// <summary>True while the code (not the user) changes the selection or the elements.</summary>
        public bool InternalEdit { get; set; }

        /// <summary>The smallest width or height an element may be given.</summary>
        public double MinimumSideLength { get; set; } = 1;

        /// <summary>Places and sizes the selected element to the box.</summary>
        public void AdjustSelectedElement(Rect box)
        {
            if (SelectedItem == null)
            {
                return;
            }
            SetLeft(SelectedItem, box.X);
            SetTop(SelectedItem, box.Y);
            if (SelectedItem is FrameworkElement element)
            {
                element.Width = Math.Max(MinimumSideLength, box.Width);
                element.Height = Math.Max(MinimumSideLength, box.Height);
            }
        }

        private bool m_isEditable;

        /// <summary>Whether the user may create and change elements; raises <see cref="IsEditableChanged"/> when it changes.</summary>
        public bool IsEditable
        {
            get { return m_isEditable; }
            set
            {
                if (m_isEditable != value)
                {
                    m_isEditable = value;
                    IsEditableChanged?.Invoke(this, EventArgs.Empty);
                }
            }
        }

        public event EventHandler IsEditableChanged;

        public bool IsRotationEnabled { get; set; }

        public bool IsMoveEnabled { get; set; }

        public bool AllowDragOutOfView { get; set; }

        /// <summary>The width over height ratio kept while resizing, or null when the ratio is free.</summary>
        public double? LockedAspectRatio { get; private set; }

        public void RespectAR(double aspectRatio)
        {
            LockedAspectRatio = aspectRatio;
        }

        public void IgnoreAR()
        {
            LockedAspectRatio = null;
        }

        /// <summary>Sizes the selected element; with a locked ratio the side off the axis follows the other.</summary>
        public void AdjustSelectedElementSize(double width, double height, ResizeAxis axis)
        {
            if (LockedAspectRatio.HasValue && LockedAspectRatio.Value > 0 && !double.IsInfinity(LockedAspectRatio.Value))
            {
                if (axis == ResizeAxis.Vertical)
                {
                    width = height * LockedAspectRatio.Value;
                }
                else
                {
                    height = width / LockedAspectRatio.Value;
                }
            }
            if (SelectedItem != null)
            {
                AdjustSelectedElement(new Rect(GetLeft(SelectedItem), GetTop(SelectedItem), width, height));
            }
        }

        private readonly System.Collections.Generic.Dictionary<Guid, Tools.BaseSurfaceEditorTool> m_tools = new System.Collections.Generic.Dictionary<Guid, Tools.BaseSurfaceEditorTool>();

        /// <summary>The tool used to create elements, or null.</summary>
        public Tools.BaseSurfaceEditorTool ActiveTool { get; set; }

        /// <summary>Makes the tool available under the id.</summary>
        public void RegisterTool(Guid toolId, Tools.BaseSurfaceEditorTool tool)
        {
            m_tools[toolId] = tool;
        }

        /// <summary>The tool registered under the id, or null.</summary>
        public Tools.BaseSurfaceEditorTool GetTool(Guid toolId)
        {
            Tools.BaseSurfaceEditorTool tool;
            return m_tools.TryGetValue(toolId, out tool) ? tool : null;
        }

        /// <summary>Raised when the selected element is double-clicked.</summary>
        public event System.Windows.Input.MouseButtonEventHandler SelectedElementMouseDoubleClick;

        protected override void OnMouseDown(System.Windows.Input.MouseButtonEventArgs e)
        {
            base.OnMouseDown(e);
            if (e.ClickCount == 2 && SelectedItem != null && FindCanvasChild(e.OriginalSource as DependencyObject) == SelectedItem)
            {
                SelectedElementMouseDoubleClick?.Invoke(SelectedItem, e);
            }
        }

        public event EventHandler SelectionsCleared;

        public event EventHandler SelectedItemsChanged;

        /// <summary>Raised when a tool starts building a new element.</summary>
        public event EventHandler BeginToolItemInitialization;

        /// <summary>Unselects every element; raises <see cref="SelectionsCleared"/> when asked.</summary>
        public void ClearSelections(bool raiseSelectionsCleared)
        {
            SelectedItem = null;
            ActiveItem = null;
            if (raiseSelectionsCleared)
            {
                SelectionsCleared?.Invoke(this, EventArgs.Empty);
            }
        }

        public void Show()
        {
            Visibility = Visibility.Visible;
        }

        public void Hide()
        {
            Visibility = Visibility.Collapsed;
        }

        /// <summary>The label given to the next element created; the active tool is told when it changes.</summary>
        private string m_activeElementLabel;

        public string ActiveElementLabel
        {
            get { return m_activeElementLabel; }
            set
            {
                string old = m_activeElementLabel;
                m_activeElementLabel = value;
                ActiveTool?.OnActiveElementLabelChanged(old, value);
            }
        }

        /// <summary>Removes the elements and tools of the surface.</summary>
        public void Dispose()
        {
            ClearSelections(false);
            Children.Clear();
            m_tools.Clear();
            ActiveTool = null;
        }
    }
}
