// Stand-in for GMap.NET.PureProjection: converts between geographic and pixel coordinates for a zoom level.
namespace GMap.NET
{
    public abstract class PureProjection
    {
        public abstract GSize TileSize { get; }

        public abstract GPoint FromLatLngToPixel(double lat, double lng, int zoom);

        public abstract PointLatLng FromPixelToLatLng(long x, long y, int zoom);

        /// <summary>The size in pixels of the whole tile matrix at a zoom level (2^zoom tiles a side).</summary>
        public virtual GSize GetTileMatrixSizePixel(int zoom)
        {
            long tiles = 1L << zoom;
            return new GSize(tiles * TileSize.Width, tiles * TileSize.Height);
        }
    }
}
