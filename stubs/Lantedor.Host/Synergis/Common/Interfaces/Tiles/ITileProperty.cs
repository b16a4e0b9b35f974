// Stand-in for the host platform's Lantedor.Synergis.Common.Interfaces.Tiles.ITileProperty (property a tile plug-in shows).
namespace Lantedor.Synergis.Common.Interfaces.Tiles
{
    public interface ITileProperty
    {
    }
}
