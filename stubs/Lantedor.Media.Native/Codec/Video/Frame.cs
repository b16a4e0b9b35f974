// Stand-in for the platform's video codec types (Lantedor.Codec.Video): a decoded frame handed out by a decoder and
// given back to it (Recycle) when used.
using Lantedor.Media.Common;

namespace Lantedor.Codec.Video
{
    public class Frame
    {
        public Frame(long id, Resolution resolution, VideoFrameFormat format)
        {
            Id = id;
            Resolution = resolution;
            Format = format;
        }

        /// <summary>The id of the encoded frame it came from.</summary>
        public long Id { get; }
        public Resolution Resolution { get; }
        public VideoFrameFormat Format { get; }
    }
}
