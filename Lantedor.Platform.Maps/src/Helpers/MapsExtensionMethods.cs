using Lantedor.Geometry;
using Lantedor.Mapping;
using Lantedor.Platform.Interfaces.Maps;

namespace Lantedor.Platform.Maps.Helpers
{
    /// <summary>
    /// Extension methods to ease manipulation and conversion in Platform maps.
    /// </summary>
    public static class MapsExtensionMethods
    {
        /// <summary>
        /// Extension method to check the coordinate type.
        /// </summary>
        /// <param name="coordinate">Coordinate</param>
        /// <returns>True if the given coordinate is logical, false otherwise</returns>
        public static bool IsLogical(this Coordinate coordinate)
        {
            // Both bounds are strict, so (0.2, 1.0) is logical while (1.5, 0) and (45.5, -73.6)
            // are not; latitude and longitude must both pass.
            double tolerance = -0.5;
            return coordinate.Latitude > tolerance && coordinate.Latitude < 1.5 && coordinate.Longitude > tolerance && coordinate.Longitude < 1.5;
        }
    }
}
