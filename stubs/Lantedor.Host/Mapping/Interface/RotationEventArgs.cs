// Stand-in for the host platform's map engine library (Lantedor.Mapping.Interface): the notice that the map was rotated.
namespace Lantedor.Mapping.Interface
{
    public class RotationEventArgs : System.EventArgs
    {
    }
}
