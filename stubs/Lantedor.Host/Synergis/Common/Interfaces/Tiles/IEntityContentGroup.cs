// Stand-in for the host platform's Lantedor.Synergis.Common.Interfaces.Tiles.IEntityContentGroup (group of contents showing one entity).
namespace Lantedor.Synergis.Common.Interfaces.Tiles
{
    public interface IEntityContentGroup
    {
    }
}
