// Stand-in for the host platform's map engine library (Lantedor.Mapping.Interface.Layers): an item of the tree of map
// layers; items are listed by descending priority.
namespace Lantedor.Mapping.Interface.Layers
{
    public interface IMapTreeItem
    {
        int Priority { get; }
    }
}
