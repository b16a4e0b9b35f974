// Stand-in for the host platform's map library (Lantedor.Mapping.Layers.LayerSerializationData): a layer of a saved map view and whether it is shown.
using System;

namespace Lantedor.Mapping.Layers
{
    public class LayerSerializationData
    {
        public Guid Id { get; set; }

        public bool IsDisplayed { get; set; }
    }
}
