using System.Collections.Generic;
using Lantedor.Mapping.Interface;
using Lantedor.Platform.Interfaces.Maps;

namespace Lantedor.Platform.Maps.Extensions
{
    /// <summary>
    /// Picks the map objects that show in the area of the map on screen.
    /// </summary>
    public static class MapObjectsInViewExtensions
    {
        /// <summary>
        /// The map objects inside the view area: an object counts when its location, or any part
        /// of its extent (its relative width and height around its location), falls in the area.
        /// Without an engine no area is known and every object counts.
        /// </summary>
        /// <param name="mapObjects">The map objects to test.</param>
        /// <param name="mapEngine">The engine drawing the map.</param>
        /// <param name="viewArea">The area shown.</param>
        /// <returns>The objects in view, in their order.</returns>
        public static List<IMapObject> GetMapObjectsInView(this IEnumerable<IMapObject> mapObjects, IMapEngine mapEngine, LatLngRectangle viewArea)
        {
            var result = new List<IMapObject>();
            if (mapObjects == null)
            {
                return result;
            }

            foreach (var mapObject in mapObjects)
            {
                if (mapObject == null)
                {
                    continue;
                }
                if (mapEngine == null || IsInView(mapObject, viewArea))
                {
                    result.Add(mapObject);
                }
            }
            return result;
        }

        private static bool IsInView(IMapObject mapObject, LatLngRectangle viewArea)
        {
            var halfHeight = mapObject.RelativeHeight / 2;
            var halfWidth = mapObject.RelativeWidth / 2;
            var north = mapObject.Latitude + halfHeight;
            var south = mapObject.Latitude - halfHeight;
            var west = mapObject.Longitude - halfWidth;
            var east = mapObject.Longitude + halfWidth;
            var top = viewArea.TopLeft.Latitude;
            var bottom = viewArea.BottomRight.Latitude;
            var left = viewArea.TopLeft.Longitude;
            var right = viewArea.BottomRight.Longitude;
            return south <= top && north >= bottom && west <= right && east >= left;
        }
    }
}
