// Stand-in for the host platform's map engine library (Lantedor.Mapping.Interface): a mouse event on the map.
namespace Lantedor.Mapping.Interface
{
    public class MapMouseEventArgs : System.ComponentModel.HandledEventArgs
    {
    }
}
