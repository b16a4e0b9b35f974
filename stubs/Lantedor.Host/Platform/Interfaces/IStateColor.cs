// Stand-in for the host platform's colour of an entity state on a map (state number, colour, whether the state shows).
using System.Windows.Media;

namespace Lantedor.Platform.Interfaces
{
    public interface IStateColor
    {
        int State { get; }

        Color Color { get; }

        bool Visible { get; }
    }
}
