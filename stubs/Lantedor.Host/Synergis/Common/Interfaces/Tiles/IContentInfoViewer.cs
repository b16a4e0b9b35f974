// Stand-in for the host platform's Lantedor.Synergis.Common.Interfaces.Tiles.IContentInfoViewer (viewer of the information of a content).
namespace Lantedor.Synergis.Common.Interfaces.Tiles
{
    public interface IContentInfoViewer
    {
    }
}
