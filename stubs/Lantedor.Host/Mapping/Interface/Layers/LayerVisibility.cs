// Stand-in for the host platform's map engine library (Lantedor.Mapping.Interface.Layers.LayerVisibility): whether a layer is currently shown.
namespace Lantedor.Mapping.Interface.Layers
{
    public enum LayerVisibility
    {
        Visible,

        Hidden,
    }
}
