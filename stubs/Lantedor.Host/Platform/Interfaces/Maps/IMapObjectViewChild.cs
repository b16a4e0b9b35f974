// Stand-in for the host platform's view drawn as part of another map object's view (Lantedor.Platform.Interfaces.Maps.IMapObjectViewChild).
namespace Lantedor.Platform.Interfaces.Maps
{
    public interface IMapObjectViewChild
    {
    }
}
