// Stand-in for the host platform's attribute naming the map layer a map item is drawn on (Lantedor.Synergis.Common.Enumerations.MapLayerAttribute).
using System;

namespace Lantedor.Synergis.Common.Enumerations
{
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public sealed class MapLayerAttribute : Attribute
    {
        public MapLayerAttribute(string layerId, int nameId, int zIndex)
        {
            LayerId = new Guid(layerId);
            NameId = nameId;
            ZIndex = zIndex;
        }

        public Guid LayerId { get; }

        public int NameId { get; }

        public int ZIndex { get; }

        /// <summary>Whether the layer stays shown whatever the user hides.</summary>
        public bool IsAlwaysDisplayed { get; set; }
    }
}
