// Stand-in for the host platform's Lantedor.Platform.Interfaces.Tiles.ICustomEventContent (content showing a custom event).
namespace Lantedor.Platform.Interfaces.Tiles
{
    public interface ICustomEventContent
    {
    }
}
