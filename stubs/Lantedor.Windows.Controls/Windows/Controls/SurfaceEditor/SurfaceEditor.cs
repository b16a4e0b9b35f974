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
        protected void AdjustSelectedElement(Rect box)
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
    }
}
