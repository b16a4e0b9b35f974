/*
 * Shows a half-transparent copy of a dashboard widget in an adorner layer while the widget is
 * moved or resized. The constructor builds a grid that holds the widget view under a see-through
 * overlay, then adds the adorner to the layer. Each UpdatePosition call sets the view's width and
 * height and stores a new left/top offset. It then asks the layer to refresh, and
 * GetDesiredTransform shifts the adorner by those offsets. Destroy takes the adorner out of the
 * layer again.
 */
using Lantedor.Sentinel.Common.Interfaces.Dashboard;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace Lantedor.Platform.Windows.Controls.Dashboard.DragDrop
{
  internal class DragAdorner : Adorner
  {
    private readonly AdornerLayer m_adornerLayer;
    private readonly IWidget m_widget;
    /// <summary>
    /// Left/top of the preview relative to the adorned element. UpdatePosition writes these at its
    /// end, and both the next call and GetDesiredTransform read them.
    /// </summary>
    private double m_leftOffset;
    private double m_topOffset;
    private System.Windows.Size m_minSize;
    private System.Windows.Size m_maxSize;
    private readonly Grid m_body;
    private readonly Border m_overlay;

    public DragAdorner(
      DashboardPanel dashboard,
      IWidget widget,
      UIElement adornedElement,
      AdornerLayer adornerLayer,
      System.Windows.Size minSize,
      System.Windows.Size maxSize)
      : base(adornedElement)
    {
      this.m_widget = widget;
      this.m_minSize = minSize;
      this.m_maxSize = maxSize;
      this.m_overlay = new Border()
      {
        Background = (System.Windows.Media.Brush) System.Windows.Media.Brushes.Transparent,
        IsHitTestVisible = false,
        Opacity = 0.5,
        Margin = new Thickness(1.0)
      };
      this.m_body = new Grid()
      {
        IsHitTestVisible = false
      };
      WidgetContainer widgetView = dashboard.GetOrCreateWidgetView(widget, true);
      // The widget view goes in first, so the overlay added after it draws on top. The grid takes
      // no hits, so the pointer reaches whatever lies beneath.
      this.m_body.Children.Add((UIElement) widgetView);
      this.m_body.Children.Add((UIElement) this.m_overlay);
      this.m_adornerLayer = adornerLayer;
      // Adding to the layer here makes the preview appear at once; Destroy does the matching
      // removal.
      this.m_adornerLayer.Add((Adorner) this);
    }

    protected override System.Windows.Size MeasureOverride(System.Windows.Size constraint)
    {
      this.m_body.Measure(constraint);
      return this.m_body.DesiredSize;
    }

    protected override System.Windows.Size ArrangeOverride(System.Windows.Size finalSize)
    {
      this.m_body.Arrange(new Rect(finalSize));
      return finalSize;
    }

    protected override System.Windows.Media.Visual GetVisualChild(int index) => (System.Windows.Media.Visual) this.m_body;

    protected override int VisualChildrenCount => 1;

    public override System.Windows.Media.GeneralTransform GetDesiredTransform(
      System.Windows.Media.GeneralTransform transform)
    {
      System.Windows.Media.GeneralTransformGroup desiredTransform = new System.Windows.Media.GeneralTransformGroup();
      desiredTransform.Children.Add(base.GetDesiredTransform(transform));
      // The translate comes after the base transform, so the preview is moved by the stored
      // offsets.
      desiredTransform.Children.Add((System.Windows.Media.GeneralTransform) new System.Windows.Media.TranslateTransform(this.m_leftOffset, this.m_topOffset));
      return (System.Windows.Media.GeneralTransform) desiredTransform;
    }

    public void Destroy()
    {
      this.m_adornerLayer.Remove((Adorner) this);
      // Clearing the children detaches the widget view from this grid, so another parent can host
      // it.
      this.m_body.Children.Clear();
    }

    public Point UpdatePosition(
      DashboardPanel dashboard,
      Point pos,
      System.Windows.Size size,
      DragData data,
      ScrollViewer scrollViewer)
    {
      // Without drag data nothing moves, and the pointer position is returned unchanged.
      if (data == null)
        return pos;
      WidgetContainer widgetView = dashboard.GetOrCreateWidgetView(this.m_widget, true);
      Point point1 = new Point(pos.X, pos.Y);
      Point topLeft = data.TopLeft;
      // Scroll offsets turn the stored top-left into content coordinates; the Move case below
      // replaces it entirely.
      if (scrollViewer != null)
      {
        topLeft.X += scrollViewer.HorizontalOffset;
        topLeft.Y += scrollViewer.VerticalOffset;
      }
      if (data.Strategy == Lantedor.Synergis.Common.Enumerations.DragStrategy.Move)
      {
        // Move keeps the grab point under the pointer. A pointer at (300,200) grabbed at (40,10)
        // puts the top-left at (260,190).
        topLeft = new Point(pos.X - data.Offset.X, pos.Y - data.Offset.Y);
      }
      else
      {
        if (DragStrategyHelper.IsLeft(data.Strategy))
        {
          if (pos.X < this.m_leftOffset + this.m_minSize.Width)
          {
            // Width grows by how far the pointer is left of the current left edge. Width 200, left
            // 100 and pointer at 80 give 220; if that fits the maximum, the left edge moves to 80.
            double newWidth = size.Width + this.m_leftOffset - pos.X;
            if (newWidth > 0.0 && newWidth <= this.m_maxSize.Width)
            {
              if (newWidth < this.m_minSize.Width)
              {
                widgetView.Width = this.m_minSize.Width;
                // When clamped to the minimum, the left edge is placed so the right edge stays
                // where the starting span ended. With 3 columns of 100 and a minimum of 150, the
                // left edge shifts by 150.
                topLeft.X += data.InitialColSpan * DashboardPanel.CellSize.Width - this.m_minSize.Width;
                point1.X = topLeft.X;
              }
              else
              {
                widgetView.Width = newWidth;
                topLeft.X = pos.X;
              }
            }
            else
            {
              widgetView.Width = this.m_maxSize.Width;
              topLeft.X += data.InitialColSpan * DashboardPanel.CellSize.Width - this.m_maxSize.Width;
              point1.X = topLeft.X;
            }
          }
          else if ((scrollViewer == null || scrollViewer.HorizontalOffset <= 0.0) && this.m_leftOffset > 0.0 && pos.X >= this.m_leftOffset + this.m_minSize.Width)
          {
            topLeft.X += data.InitialColSpan * DashboardPanel.CellSize.Width - this.m_minSize.Width;
            point1.X = topLeft.X;
          }
        }
        if (DragStrategyHelper.IsRight(data.Strategy))
        {
          // Measured from topLeft, which the left-edge branch may already have moved; for corner
          // strategies that branch must run first.
          if (pos.X >= topLeft.X + this.m_minSize.Width && pos.X <= topLeft.X + this.m_maxSize.Width)
            widgetView.Width = pos.X - topLeft.X;
          else if (pos.X < topLeft.X + this.m_minSize.Width)
            widgetView.Width = this.m_minSize.Width;
          else if (pos.X > topLeft.X + this.m_maxSize.Width)
            widgetView.Width = this.m_maxSize.Width;
        }
        if (DragStrategyHelper.IsUp(data.Strategy))
        {
          if (pos.Y < this.m_topOffset + this.m_minSize.Height)
          {
            // Same rule as the left edge, on the vertical axis, using row span and cell height.
            double newHeight = size.Height + this.m_topOffset - pos.Y;
            if (newHeight > 0.0 && newHeight <= this.m_maxSize.Height)
            {
              if (newHeight < this.m_minSize.Height)
              {
                widgetView.Height = this.m_minSize.Height;
                topLeft.Y += data.InitialRowSpan * DashboardPanel.CellSize.Height - this.m_minSize.Height;
                point1.Y = topLeft.Y;
              }
              else
              {
                widgetView.Height = newHeight;
                topLeft.Y = pos.Y;
              }
            }
            else
            {
              widgetView.Height = this.m_maxSize.Height;
              topLeft.Y += data.InitialRowSpan * DashboardPanel.CellSize.Height - this.m_maxSize.Height;
              point1.Y = topLeft.Y;
            }
          }
          else if ((scrollViewer == null || scrollViewer.VerticalOffset <= 0.0) && this.m_topOffset > 0.0 && pos.Y >= this.m_topOffset + this.m_minSize.Height)
          {
            topLeft.Y += data.InitialRowSpan * DashboardPanel.CellSize.Height - this.m_minSize.Height;
            point1.Y = topLeft.Y;
          }
        }
        if (DragStrategyHelper.IsDown(data.Strategy))
        {
          // These bounds and the height are both measured from topLeft.Y.
          if (pos.Y >= topLeft.Y + this.m_minSize.Height && pos.Y <= topLeft.Y + this.m_maxSize.Height)
            widgetView.Height = pos.Y - topLeft.Y;
          else if (pos.Y < topLeft.Y + this.m_minSize.Height)
            widgetView.Height = this.m_minSize.Height;
          else if (pos.Y > topLeft.Y + this.m_maxSize.Height)
            widgetView.Height = this.m_maxSize.Height;
        }
      }
      // Stored for GetDesiredTransform. The layer Update below makes it query the transform again,
      // so the move shows.
      this.m_leftOffset = topLeft.X;
      this.m_topOffset = topLeft.Y;
      AdornerLayer adornerLayer = this.m_adornerLayer;
      if (adornerLayer != null)
        adornerLayer.Update(this.AdornedElement);
      // The pointer position, with X or Y snapped to the computed edge wherever a left or top
      // resize hit a size limit or was pinned.
      return point1;
    }

    public void ValidateDrag(bool isvalid)
    {
    }
  }
}
