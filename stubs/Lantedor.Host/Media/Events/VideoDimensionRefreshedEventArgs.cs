// Stand-in for the host media stack's report of a video's dimensions (Lantedor.Media.Events.VideoDimensionRefreshedEventArgs).
using System;

namespace Lantedor.Media.Events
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
