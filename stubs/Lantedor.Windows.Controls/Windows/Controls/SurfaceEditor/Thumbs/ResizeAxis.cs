// Stand-in for Lantedor.Windows.Controls.SurfaceEditor.Thumbs.ResizeAxis (host platform's axis a surface element is resized along, assembly Lantedor.Windows.Controls).
namespace Lantedor.Windows.Controls.SurfaceEditor.Thumbs
{
    public enum ResizeAxis
    {
        Both,
        Horizontal,
        Vertical,
        Cross
    }
}
