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
    }
}
