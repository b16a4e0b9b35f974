// Stand-in for the host platform's map engine library (Lantedor.Mapping.Interface): the notice that a pan is in progress.
namespace Lantedor.Mapping.Interface
{
    public class PanningProgressEventArgs : System.EventArgs
    {
    }
}
