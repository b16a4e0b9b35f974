/*
 * Holds one drag: the widget, the strategy, the grab offset, the starting top-left, and the grid
 * row, column and spans. DragAdorner subtracts Offset from the pointer when moving, and multiplies
 * spans by cell size to keep the starting far edge.
 */
using Lantedor.Sentinel.Common.Interfaces.Dashboard;
using Lantedor.Synergis.Common.Enumerations;
using System.Windows;

namespace Lantedor.Platform.Windows.Controls.Dashboard.DragDrop
{
  internal class DragData
  {
    public IWidget Widget { get; set; }

    public DragStrategy Strategy { get; set; }

    public Point Offset { get; set; }

    public Point TopLeft { get; set; }

    public int InitialRow { get; set; }

    public int InitialCol { get; set; }

    public int InitialRowSpan { get; set; }

    public int InitialColSpan { get; set; }

    public bool IsAdding { get; set; }

    public DragData()
    {
    }

    public DragData(IWidget widget, DragStrategy strategy, Point offset)
    {
      this.Widget = widget;
      this.Strategy = strategy;
      this.Offset = offset;
    }
  }
}
