using GMap.NET;
using System;

namespace Lantedor.Platform.Maps.Tiles
{
    /// <summary>
    /// Flat projection of a map that is an image and not a part of the earth: the image's tile matrix spans longitudes
    /// -180 to 180 from left to right and latitudes 90 to -90 from top to bottom, linearly.
    /// </summary>
    public sealed class ImageProjection : PureProjection
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ImageProjection"/> class for an image cut down to that zoom level.
        /// </summary>
        /// <param name="maxZoom">The deepest zoom level the image was cut into.</param>
        public ImageProjection(int maxZoom)
        {
            MaxZoom = maxZoom;
        }

        /// <summary>
        /// Gets the deepest zoom level the image was cut into.
        /// </summary>
        public int MaxZoom { get; }

        /// <inheritdoc/>
        public override GSize TileSize { get; } = new GSize(256, 256);

        /// <inheritdoc/>
        public override GPoint FromLatLngToPixel(double lat, double lng, int zoom)
        {
            GSize size = GetTileMatrixSizePixel(zoom);
            var x = (lng + 180.0) / 360.0 * size.Width;
            var y = (90.0 - lat) / 180.0 * size.Height;
            return new GPoint((long)Math.Round(x), (long)Math.Round(y));
        }

        /// <inheritdoc/>
        public override PointLatLng FromPixelToLatLng(long x, long y, int zoom)
        {
            GSize size = GetTileMatrixSizePixel(zoom);
            return new PointLatLng(90.0 - 180.0 * y / size.Height, 360.0 * x / size.Width - 180.0);
        }
    }
}
