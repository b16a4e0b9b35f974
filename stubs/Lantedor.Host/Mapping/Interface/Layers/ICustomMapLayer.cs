// Stand-in for the host platform's map engine library (Lantedor.Mapping.Interface.Layers): a layer of a custom
// (server-provided) map, placed under its parent layer.
namespace Lantedor.Mapping.Interface.Layers
{
    public interface ICustomMapLayer
    {
        /// <summary>The parent layer's id; null or "-1" for a top-level layer.</summary>
        string ParentLayerId { get; }
    }
}
