// Stand-in for Lantedor.Windows.Controls.SurfaceEditor.Thumbs.ChangeOrigin (host platform's source of a change to a surface element, assembly Lantedor.Windows.Controls).
namespace Lantedor.Windows.Controls.SurfaceEditor.Thumbs
{
    public enum ChangeOrigin
    {
        Mouse,
        Dash,
        Code,
        Modify
    }
}
