// Stand-in for Lantedor.Windows.Controls.Position (host platform's side of a side panel, assembly Lantedor.Windows.Controls).
namespace Lantedor.Windows.Controls
{
    public enum Position
    {
        Left,
        Right,
    }
}
