// Stand-in for the host platform's map engine library (Lantedor.Mapping.Interface.Layers): the kinds of items of the
// tree of map layers.
namespace Lantedor.Mapping.Interface.Layers
{
    public enum MapTreeItemType
    {
        Folder,
        Layer,
        MapGalleryFolder,
    }
}
