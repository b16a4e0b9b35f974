// Stand-in for the host platform's contract of a control that follows the mouse.
namespace Lantedor.Windows.Controls.Hooks
{
    public interface IMouseTrack
    {
    }
}
