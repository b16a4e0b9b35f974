// Stand-in for GMap.NET.Projections.MercatorProjection: the spherical Mercator projection on 256-pixel tiles.
using System;

namespace GMap.NET.Projections
{
    public class MercatorProjection : PureProjection
    {
        public static readonly MercatorProjection Instance = new MercatorProjection();

        public override GSize TileSize { get; } = new GSize(256, 256);

        /// <summary>
        /// Neither conversion clips anything here, unlike GMap.NET, which clamps latitude,
        /// longitude and pixel coordinates to the map's bounds.
        /// </summary>
        public override GPoint FromLatLngToPixel(double lat, double lng, int zoom)
        {
            double x = (lng + 180.0) / 360.0;
            double sinLatitude = Math.Sin(lat * Math.PI / 180.0);
            double y = 0.5 - Math.Log((1.0 + sinLatitude) / (1.0 - sinLatitude)) / (4.0 * Math.PI);
            GSize size = GetTileMatrixSizePixel(zoom);
            return new GPoint((long)(x * size.Width + 0.5), (long)(y * size.Height + 0.5));
        }

        public override PointLatLng FromPixelToLatLng(long x, long y, int zoom)
        {
            GSize size = GetTileMatrixSizePixel(zoom);
            double xx = (double)x / size.Width - 0.5;
            double yy = 0.5 - (double)y / size.Height;
            return new PointLatLng(90.0 - 360.0 * Math.Atan(Math.Exp(-yy * 2.0 * Math.PI)) / Math.PI, 360.0 * xx);
        }
    }
}
