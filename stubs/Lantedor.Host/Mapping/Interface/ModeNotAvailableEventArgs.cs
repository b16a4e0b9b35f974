// Stand-in for the host platform's map engine library (Lantedor.Mapping.Interface): the notice that the requested map mode is not available.
namespace Lantedor.Mapping.Interface
{
    public class ModeNotAvailableEventArgs : System.EventArgs
    {
    }
}
