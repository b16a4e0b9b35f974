// Stand-in for the host platform's map engine library (Lantedor.Mapping.Interface): the notice that a pan ended.
namespace Lantedor.Mapping.Interface
{
    public class PanningEventArgs : System.EventArgs
    {
    }
}
