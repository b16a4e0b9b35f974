// Stand-in for GMap.NET.GSize: a size in pixels or tiles.
namespace GMap.NET
{
    public struct GSize
    {
        public GSize(long width, long height)
        {
            Width = width;
            Height = height;
        }

        public long Width { get; set; }

        public long Height { get; set; }
    }
}
