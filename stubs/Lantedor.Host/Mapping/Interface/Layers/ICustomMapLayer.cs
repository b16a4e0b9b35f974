// Stand-in for the host platform's map engine library (Lantedor.Mapping.Interface.Layers): a layer of a custom
// (server-provided) map, placed under its parent layer.
namespace Lantedor.Mapping.Interface.Layers
{
    public interface ICustomMapLayer
    {
        /// <summary>The parent layer's id; null or "-1" for a top-level layer.</summary>
        string ParentLayerId { get; }

        string Id { get; }

        string Title { get; }

        /// <summary>The layer's address; null for a folder of layers.</summary>
        string Url { get; }

        System.Collections.Generic.IEnumerable<VisibleLayer> SubLayers { get; }

        bool IsDisplayed { get; }

        double MinScale { get; }

        double MaxScale { get; }

        double Opacity { get; }

        System.TimeSpan RefreshRateTs { get; }

        int ZIndex { get; }
    }
}
