using GMap.NET;
using GMap.NET.Projections;
using System;

namespace Lantedor.Platform.Maps.Tiles
{
    /// <summary>
    /// Mercator projection without restriction on latitude.
    /// </summary>
    public sealed class NonRestrictedMercatorProjection : MercatorProjection
    {
        /// <summary>
        /// The single instance of projection
        /// </summary>
        public static readonly NonRestrictedMercatorProjection Instance = new NonRestrictedMercatorProjection();

        /// <summary>
        /// Projects geographic coordinates to pixels.
        /// </summary>
        /// <param name="lat">The latitude in degrees.</param>
        /// <param name="lng">The longitude in degrees.</param>
        /// <param name="zoom">The zoom level.</param>
        /// <returns>The pixel coordinates.</returns>
        public override GPoint FromLatLngToPixel(double lat, double lng, int zoom)
        {
            // Standard Mercator without clamping latitude, so points beyond the usual limits map
            // outside the tile matrix instead of being pinned to its edge.
            GPoint partialOffset = GPoint.Empty;
            var partialX = (lng + 180.0) / 360.0;
            var sinLatitude = Math.Sin(lat * Math.PI / 180.0);

            // Modifying Y to non-truncated coordinate.
            var partialY = 0.5 - Math.Log((1.0 + sinLatitude) / (1.0 - sinLatitude)) / (4.0 * Math.PI);

            GSize screenSize = GetTileMatrixSizePixel(zoom);
            var width = screenSize.Width;
            var height = screenSize.Height;

            // Adding 0.5 before the cast rounds to the nearest pixel for non-negative values; e.g.
            // 0.25 of a 512-pixel width gives 128.
            partialOffset.X = (long)((partialX * width) + 0.5);
            partialOffset.Y = (long)((partialY * height) + 0.5);

            return partialOffset;
        }

        /// <summary>
        /// Transforms pixel coordinates into geographic coordinates.
        /// </summary>
        /// <param name="x">The x-coordinate to convert.</param>
        /// <param name="y">The y-coordinate to convert.</param>
        /// <param name="zoom">The zoom level.</param>
        /// <returns>The geographic coordinates.</returns>
        public override PointLatLng FromPixelToLatLng(long x, long y, int zoom)
        {
            PointLatLng latlng = PointLatLng.Empty;
            GSize mapSize = GetTileMatrixSizePixel(zoom);

            // Calculate the X,Y value projected onto the range [-0.5-0.5)

            var mapX = (double)x / (double)mapSize.Width - 0.5;

            //Modifies Y to non-truncated coordinate (Original formula: 0.5 - (y / mapSize.Height))
            var mapY = 0.5 - ((double)y / (double)mapSize.Height);

            // Compute the latitude and the longitude of the point
            latlng.Lat = 90 - 360.0 * Math.Atan(Math.Exp(-mapY * 2 * Math.PI)) / Math.PI;
            // Y is not clamped either, so pixels outside the matrix produce latitudes beyond the
            // usual Mercator limit, mirroring FromLatLngToPixel.
            latlng.Lng = 360.0 * mapX;

            return latlng;
        }
    }
}
