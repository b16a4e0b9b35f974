// Stand-in for the host platform's colour of an entity state on a map.
using System.Windows.Media;

namespace Lantedor.Platform.Interfaces
{
    public class StateColor : IStateColor
    {
        public int State { get; set; }

        public Color Color { get; set; }

        public bool Visible { get; set; }
    }
}
