// Stand-in for the host platform's map that takes overlays over its content (Lantedor.Platform.Interfaces.Maps.IMapOverlaySupport).
namespace Lantedor.Platform.Interfaces.Maps
{
    public interface IMapOverlaySupport
    {
    }
}
