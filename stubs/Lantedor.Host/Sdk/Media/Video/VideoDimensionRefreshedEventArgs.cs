// Stand-in for the platform SDK's video dimensions report of a video extension (Lantedor.Sdk.Media.Video.VideoDimensionRefreshedEventArgs).
using System;

namespace Lantedor.Sdk.Media.Video
{
    public class VideoDimensionRefreshedEventArgs : EventArgs
    {
        public VideoDimensionRefreshedEventArgs(int width, int height)
        {
            Width = width;
            Height = height;
        }

        public int Width { get; }

        public int Height { get; }
    }
}
