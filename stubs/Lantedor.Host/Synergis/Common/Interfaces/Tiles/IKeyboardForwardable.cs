// Stand-in for the host platform's view that takes the keys its tile did not handle.
namespace Lantedor.Synergis.Common.Interfaces.Tiles
{
    public interface IKeyboardForwardable
    {
        void ForwardKeyboardEvent(System.Windows.Input.KeyEventArgs e);
    }
}
