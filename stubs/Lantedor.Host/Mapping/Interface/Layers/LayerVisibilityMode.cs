// Stand-in for the host platform's map engine library (Lantedor.Mapping.Interface.Layers.LayerVisibilityMode): when a layer is shown.
namespace Lantedor.Mapping.Interface.Layers
{
    public enum LayerVisibilityMode
    {
        /// <summary>Shown at every zoom level.</summary>
        Always,

        AlwaysVisible = Always,
    }
}
