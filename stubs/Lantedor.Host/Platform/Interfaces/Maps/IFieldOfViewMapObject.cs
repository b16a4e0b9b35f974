// Stand-in for the host platform's map object that has a field of view (Lantedor.Platform.Interfaces.Maps.IFieldOfViewMapObject).
namespace Lantedor.Platform.Interfaces.Maps
{
    public interface IFieldOfViewMapObject
    {
    }
}
