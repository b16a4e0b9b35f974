// Stand-in for the host platform's Lantedor.Synergis.Common.Interfaces.Tiles.IProxyLayout (layout that stands for another).
namespace Lantedor.Synergis.Common.Interfaces.Tiles
{
    public interface IProxyLayout
    {
    }
}
