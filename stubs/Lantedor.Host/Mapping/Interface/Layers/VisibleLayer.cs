// Stand-in for the host platform's map engine library (Lantedor.Mapping.Interface.Layers): a sub-layer of a custom map
// layer.
namespace Lantedor.Mapping.Interface.Layers
{
    public class VisibleLayer
    {
    }
}
