// Stand-in for Lantedor.Windows.Controls.SurfaceEditor.Tools.BaseSurfaceEditorTool (host platform's base of the tools that create and edit the elements of a surface editor, assembly Lantedor.Windows.Controls).
using System;
using System.Windows;
using System.Windows.Input;

namespace Lantedor.Windows.Controls.SurfaceEditor.Tools
{
    public class BaseSurfaceEditorTool
    {
        protected BaseSurfaceEditorTool(SurfaceEditor owner)
        {
            Owner = owner ?? throw new ArgumentNullException(nameof(owner));
        }

        public SurfaceEditor Owner { get; }

        /// <summary>The type of element the tool creates.</summary>
        public virtual Type ToolItemType { get; set; }

        public virtual UIElement ElementBeingDragged { get; set; }

        public virtual UIElement GetActiveItem() => Owner.SelectedItem;

        public virtual void CreateAndInsertItem(Point mousePosition, DependencyObject source)
        {
        }

        public virtual void RemoveShape(UIElement shape)
        {
            Owner.Children.Remove(shape);
        }

        public virtual void OnActiveElementLabelChanged(string oldLabel, string newLabel)
        {
        }

        public virtual void OnPreviewMouseLeftButtonDown(MouseButtonEventArgs e)
        {
        }

        public virtual void OnPreviewMouseLeftButtonUp(MouseButtonEventArgs e)
        {
        }

        public virtual void OnPreviewMouseMove(MouseEventArgs e)
        {
        }

        public virtual void OnPreviewMouseUp(MouseButtonEventArgs e)
        {
        }

        /// <summary>Where the mouse was when the current gesture (press, drag) started, in surface coordinates.</summary>
        protected Point m_ptCursorOrigin;

        /// <summary>The state of the current drag.</summary>
        protected PanningInfo m_panningInfo = new PanningInfo();
    }
}
