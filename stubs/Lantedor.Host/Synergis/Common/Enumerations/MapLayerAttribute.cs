// Stand-in for the host platform's attribute naming the map layer a map item is drawn on (Lantedor.Synergis.Common.Enumerations.MapLayerAttribute).
using System;

namespace Lantedor.Synergis.Common.Enumerations
{
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public sealed class MapLayerAttribute : Attribute
    {
        public MapLayerAttribute(string layerId, int priority, int zoomMin)
        {
            LayerId = new Guid(layerId);
            Priority = priority;
            ZoomMin = zoomMin;
        }

        public Guid LayerId { get; }

        public int Priority { get; }

        /// <summary>The zoom from which the layer is shown.</summary>
        public int ZoomMin { get; }

        /// <summary>Whether the layer stays shown whatever the user hides.</summary>
        public bool IsAlwaysDisplayed { get; set; }
    }
}
