// Stand-in for the host platform's map engine library (Lantedor.Mapping.Interface.Layers): the view showing the tree
// of map layers.
namespace Lantedor.Mapping.Interface.Layers
{
    public interface IMapTreeView
    {
        /// <summary>The item of the local layers under that parent, or null when the view has none.</summary>
        IMapTreeItem GetLocalLayersItem(IMapTreeItem parent);
    }
}
