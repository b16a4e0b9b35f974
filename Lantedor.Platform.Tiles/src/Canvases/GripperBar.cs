using System.Windows.Controls;

namespace Lantedor.Synergis.Tiles.Canvases
{
    /// <summary>
    /// The bar between a tile layout's canvas and its report pane; dragging it resizes the two
    /// rows of the grid it is placed in.
    /// </summary>
    public class GripperBar : GridSplitter
    {
        public GripperBar()
        {
            ResizeDirection = GridResizeDirection.Rows;
            ResizeBehavior = GridResizeBehavior.PreviousAndNext;
            HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch;
        }
    }
}
