// Stand-in for the host platform's Lantedor.Synergis.Common.Interfaces.Tiles.IWebContent (content showing a web page).
namespace Lantedor.Synergis.Common.Interfaces.Tiles
{
    public interface IWebContent
    {
    }
}
