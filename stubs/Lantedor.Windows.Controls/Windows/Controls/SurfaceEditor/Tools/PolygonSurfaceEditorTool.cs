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
    }
}
