// Stand-in for the host platform's map engine library (Lantedor.Mapping.Interface): the notice that the map centre changed.
namespace Lantedor.Mapping.Interface
{
    public class CenterPointChangedEventArgs : System.EventArgs
    {
    }
}
