using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using Lantedor.Codec.AvCodec;
using Lantedor.Media.Common;
using Lantedor.Memory;

namespace DecodingBenchmark
{
    /// <summary>Encodes synthetic pictures (a moving luma ramp) with Lantedor.Codec.AvCodec.</summary>
    public static class FrameEncoder
    {
        /// <summary>
        /// Feeds pictures to the encoder until <paramref name="frameCount"/> encoded frames have come out (an error of
        /// the encoder ends it with an exception). An encoder with look-ahead (H.264 through x264, more with more
        /// cores) returns nothing for its first pictures, then one frame a picture.
        /// </summary>
        public static List<byte[]> Encode(EncodingType encoding, Resolution resolution, int frameCount)
        {
            var packets = new List<byte[]>();
            var dimension = VideoFrameDimension.FromResolution(resolution);
            using (var encoder = new AvCodecNativeEncoder(encoding, VideoFrameFormat.Yv12, dimension, new SharedBufferPool()))
            {
                for (var i = 0; packets.Count < frameCount; i++)
                    using (var frame = MakePicture(encoding, dimension.CroppedBufferResolution, i))
                    using (var buffer = encoder.EncodeVideo(frame))
                        if (buffer != null)
                            packets.Add(buffer.Data.Take(buffer.Size).ToArray());
            }
            return packets;
        }

        private static AvCodecFrame MakePicture(EncodingType encoding, Resolution resolution, int index)
        {
            var frame = new AvCodecFrame { EncodingType = encoding };
            frame.VideoFrameFormat = VideoFrameFormat.Yv12;
            frame.Width = resolution.Width;
            frame.Height = resolution.Height;
            frame.AllocateBuffer();
            for (uint plane = 0; plane < 3; plane++)
            {
                var rows = plane == 0 ? resolution.Height : (resolution.Height + 1) / 2;
                var columns = plane == 0 ? resolution.Width : (resolution.Width + 1) / 2;
                var line = new byte[columns];
                for (var x = 0; x < columns; x++)
                    line[x] = plane == 0 ? (byte)((x + index * 8) % 200 + 20) : (byte)(128 + (plane == 1 ? index % 16 : 0));
                for (var y = 0; y < rows; y++)
                    Marshal.Copy(line, 0, frame.GetData(plane) + y * frame.GetLineSize(plane), columns);
            }
            frame.PresentationTimeStamp = index;
            return frame;
        }
    }
}
