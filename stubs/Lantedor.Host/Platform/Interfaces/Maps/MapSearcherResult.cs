// Stand-in for the host platform's result of a map search (Lantedor.Platform.Interfaces.Maps.MapSearcherResult).
using System.ComponentModel;
using Lantedor.Geometry;
using Lantedor.Mapping.Interface;

namespace Lantedor.Platform.Interfaces.Maps
{
    public class MapSearcherResult
    {
        public string Title { get; set; }

        /// <summary>Whether the result matches the searched text exactly (listed first).</summary>
        public bool IsExactMatch { get; set; }

        /// <summary>The rank of the result among those of the same exactness (lower first).</summary>
        public int Priority { get; set; }

        /// <summary>The map object found, or null when the result is a place.</summary>
        public IMapObject MapObject { get; set; }

        public Coordinate Location { get; set; }

        /// <summary>The area to show for the result, or null.</summary>
        public LatLngRectangle? ViewArea { get; set; }

        /// <summary>Called when the user picks the result on that map; a searcher may cancel the default handling.</summary>
        public virtual void OnSelected(IMapInstance mapInstance, CancelEventArgs e)
        {
        }
    }
}
