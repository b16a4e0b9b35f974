// Stand-in for Lantedor.Windows.Controls.SurfaceEditor.Adorners.ResizeRotateAdorner (host platform's resize and rotate handles around an element, assembly Lantedor.Windows.Controls).
using System.Windows;
using System.Windows.Documents;

namespace Lantedor.Windows.Controls.SurfaceEditor.Adorners
{
    public class ResizeRotateAdorner : Adorner
    {
        public ResizeRotateAdorner(UIElement adornedElement, bool option1, bool option2, bool option3, bool option4) : base(adornedElement)
        {
        }
    }
}
