// Stand-in for the host platform's drawing of a field of view on a map (Lantedor.Platform.Interfaces.Maps.IFieldOfViewAdorner).
namespace Lantedor.Platform.Interfaces.Maps
{
    public interface IFieldOfViewAdorner
    {
    }
}
