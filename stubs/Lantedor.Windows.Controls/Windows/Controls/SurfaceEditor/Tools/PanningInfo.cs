// Stand-in for the host platform's state of a drag on a surface editor (the element being dragged), kept by its tools.
using System.Windows;

namespace Lantedor.Windows.Controls.SurfaceEditor.Tools
{
    public class PanningInfo
    {
        /// <summary>The element the current drag moves, or null.</summary>
        public UIElement DraggingElement { get; set; }
    }
}
