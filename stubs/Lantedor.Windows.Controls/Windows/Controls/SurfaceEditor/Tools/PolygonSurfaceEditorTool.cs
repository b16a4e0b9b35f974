// Stand-in for Lantedor.Windows.Controls.SurfaceEditor.Tools.PolygonSurfaceEditorTool (host platform's tool that draws polygons point by point on a surface editor, assembly Lantedor.Windows.Controls).
using System.Windows.Shapes;

namespace Lantedor.Windows.Controls.SurfaceEditor.Tools
{
    public class PolygonSurfaceEditorTool : BaseSurfaceEditorTool
    {
        public PolygonSurfaceEditorTool(SurfaceEditor owner)
            : base(owner)
        {
            ToolItemType = typeof(Polygon);
        }

        protected virtual void AddPointToPolygon(Polyline activePolygon)
        {
        }

        protected virtual void InitializeNewPolygon()
        {
        }

        private System.Windows.Vector m_dragOffset;

        /// <summary>The polyline being drawn, or null when no polygon is being drawn.</summary>
        protected Polyline ActivePolyline { get; set; }

        /// <summary>Whether a polygon is being drawn.</summary>
        protected bool IsPolylineInitializing => ActivePolyline != null;

        /// <summary>Whether the selected element is a shape of this tool.</summary>
        protected bool IsActiveShapeSelected { get; set; }

        /// <summary>How near (in surface units) a click must be to the first point to close the polygon.</summary>
        protected double CloseShapeDistance { get; set; } = 8;

        /// <summary>The adorner layer over the surface, or null before the surface is shown.</summary>
        protected System.Windows.Documents.AdornerLayer Layer => System.Windows.Documents.AdornerLayer.GetAdornerLayer(Owner);

        /// <summary>Ends the selection of the tool's shape; with <paramref name="clearSelectedItem"/>, the surface's selection too.</summary>
        protected void ClearSelections(bool clearSelectedItem = true)
        {
            IsActiveShapeSelected = false;
            if (clearSelectedItem)
            {
                Owner.SelectedItem = null;
            }
        }

        /// <summary>A new polyline on the surface, styled like the polygons the tool draws.</summary>
        protected System.Windows.UIElement CreateItem()
        {
            var polyline = new Polyline { Stroke = System.Windows.Media.Brushes.Black, StrokeThickness = 1 };
            Owner.Children.Add(polyline);
            return polyline;
        }

        /// <summary>Replaces the polyline on the surface by the closed polygon of its points, and returns that polygon.</summary>
        protected Polygon CloseShape(Polyline polyline)
        {
            if (polyline == null)
            {
                return null;
            }
            var polygon = new Polygon
            {
                Points = new System.Windows.Media.PointCollection(polyline.Points),
                Stroke = polyline.Stroke,
                StrokeThickness = polyline.StrokeThickness,
                Fill = polyline.Fill
            };
            int index = Owner.Children.IndexOf(polyline);
            if (index >= 0)
            {
                Owner.Children.RemoveAt(index);
                Owner.Children.Insert(index, polygon);
            }
            else
            {
                Owner.Children.Add(polygon);
            }
            return polygon;
        }

        /// <summary>Stops drawing: the next click starts a new polygon.</summary>
        protected void ResetActivePolygon()
        {
            ActivePolyline = null;
        }

        /// <summary>Whether the point is near enough to the first point of the polygon being drawn to close it.</summary>
        protected bool IsPointCloseEnoughToActiveShapeSource(System.Windows.Point point)
        {
            if (ActivePolyline == null || ActivePolyline.Points.Count == 0)
            {
                return false;
            }
            return (point - ActivePolyline.Points[0]).Length <= CloseShapeDistance;
        }

        /// <summary>Keeps the distance between the cursor and the element's top left corner, so a drag keeps the element under the cursor.</summary>
        protected void UpdateOffsets(System.Windows.UIElement element)
        {
            if (element == null)
            {
                return;
            }
            double left = System.Windows.Controls.Canvas.GetLeft(element);
            double top = System.Windows.Controls.Canvas.GetTop(element);
            m_dragOffset = m_ptCursorOrigin - new System.Windows.Point(double.IsNaN(left) ? 0 : left, double.IsNaN(top) ? 0 : top);
        }

        /// <summary>The polygon of the element (the selected one when none is given), or null when it is no polygon.</summary>
        protected Polygon GetPolygon(System.Windows.UIElement element = null)
        {
            return (element ?? Owner.SelectedItem) as Polygon;
        }

        /// <summary>The adorner of that type on the element, or null.</summary>
        protected T GetAdorner<T>(System.Windows.UIElement element) where T : System.Windows.Documents.Adorner
        {
            var adorners = element == null ? null : Layer?.GetAdorners(element);
            return adorners == null ? null : System.Linq.Enumerable.FirstOrDefault(System.Linq.Enumerable.OfType<T>(adorners));
        }
    }
}
