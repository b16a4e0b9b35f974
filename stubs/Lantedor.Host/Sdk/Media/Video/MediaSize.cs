// Stand-in for the platform SDK's size of a video view, in pixels (Lantedor.Sdk.Media.Video.MediaSize).
using System;

namespace Lantedor.Sdk.Media.Video
{
    [Serializable]
    public struct MediaSize
    {
        public MediaSize(int width, int height)
        {
            Width = width;
            Height = height;
        }

        public int Width { get; set; }

        public int Height { get; set; }

        public override string ToString() => $"{Width}x{Height}";
    }
}
