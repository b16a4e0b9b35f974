/*
 * Round-trips synthetic 320x240 YV12 frames through the native encoder and decoder wrappers.
 * MakeFrame fills a known luma ramp and Encode collects the packets produced, which the tests
 * decode again. The tests check MPEG-4 pixel fidelity, that H.264 output is decodable, that
 * de-interlacing keeps the frame size, that bad arguments and unmapped codecs are rejected, and
 * the static pixel format, colour space and codec mappings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using Lantedor.AvCodec;
using Lantedor.Codec.AvCodec;
using Lantedor.Media.Common;
using Lantedor.Memory;
using Xunit;

public class AvCodecTests
{
    /// <summary>
    /// Even dimensions let the chroma planes halve exactly, to 160x120.
    /// </summary>
    private const int Width = 320, Height = 240;

    /// <summary>A 4:2:0 frame whose luma is a horizontal ramp shifted by <paramref name="index"/>, chroma neutral.</summary>
    private static AvCodecFrame MakeFrame(EncodingType encoding, int index)
    {
        var frame = new AvCodecFrame { EncodingType = encoding };
        frame.VideoFrameFormat = VideoFrameFormat.Yv12;
        frame.Width = Width;
        frame.Height = Height;
        frame.AllocateBuffer();
        // Plane 0 is full-size luma; planes 1 and 2 are chroma at half width and half height.
        for (uint plane = 0; plane < 3; plane++)
        {
            var rows = plane == 0 ? Height : Height / 2;
            var columns = plane == 0 ? Width : Width / 2;
            var line = new byte[columns];
            for (var x = 0; x < columns; x++)
                line[x] = plane == 0 ? (byte)((x + index * 4) % 200 + 20) : (byte)128;
            for (var y = 0; y < rows; y++)
                Marshal.Copy(line, 0, frame.GetData(plane) + y * frame.GetLineSize(plane), columns);
        }
        // The frame index doubles as the presentation timestamp.
        frame.PresentationTimeStamp = index;
        return frame;
    }

    private static List<byte[]> Encode(EncodingType encoding, int frameCount)
    {
        var packets = new List<byte[]>();
        using (var encoder = new AvCodecNativeEncoder(encoding, VideoFrameFormat.Yv12, VideoFrameDimension.FromResolution(new Resolution(Width, Height)), new SharedBufferPool()))
        {
            for (var i = 0; i < frameCount; i++)
                using (var frame = MakeFrame(encoding, i))
                using (var buffer = encoder.EncodeVideo(frame))
                    if (buffer != null)
                        packets.Add(buffer.Data.Take(buffer.Size).ToArray());
        }
        return packets;
    }

    [Fact]
    public void Mpeg4_EncodedFramesDecodeBackToTheirPicture()
    {
        var packets = Encode(EncodingType.Mpeg4, 5);
        // With these settings the MPEG-4 encoder emits one packet per frame.
        Assert.Equal(5, packets.Count);

        using (var decoder = new AvCodecNativeDecoder(EncodingType.Mpeg4, 1, 0, 3))
        using (var decoded = new AvCodecFrame())
        {
            var finished = 0;
            foreach (var packet in packets)
            {
                // Every packet must decode with result 0, even when it yields no finished picture
                // yet.
                Assert.Equal(0, decoder.DecodeVideo(packet, 0, packet.Length, decoded, finished, out var isFinished));
                if (isFinished)
                    finished++;
            }

            // The decoder may hold back one frame, so 4 finished pictures out of 5 packets are
            // enough.
            Assert.True(finished >= 4);
            Assert.Equal(new Resolution(Width, Height), decoded.Resolution);
            Assert.Equal(VideoFrameFormat.Yv12, decoded.VideoFrameFormat);
            var row = new byte[Width];
            Marshal.Copy(decoded.GetData(0) + 100 * decoded.GetLineSize(0), row, 0, Width);
            // The last picture is compared against frame finished - 1. For example, if 4 finished,
            // frame 3 is the reference, which matches a one-frame delay.
            using (var expected = MakeFrame(EncodingType.Mpeg4, finished - 1))
            {
                var original = new byte[Width];
                Marshal.Copy(expected.GetData(0) + 100 * expected.GetLineSize(0), original, 0, Width);
                // Row 100 of the luma must differ from the original by less than 8 levels on
                // average, which allows for lossy compression.
                Assert.True(row.Zip(original, (a, b) => Math.Abs(a - b)).Average() < 8);
            }
        }
    }

    [Fact]
    public void H264_EncoderOutputIsDecodable()
    {
        // Sixty frames give the H.264 encoder room to flush packets even if it buffers.
        var packets = Encode(EncodingType.H264, 60);
        Assert.NotEmpty(packets);

        using (var decoder = new AvCodecNativeDecoder(EncodingType.H264, 1, 0, 3))
        using (var decoded = new AvCodecFrame())
        {
            // Counts the packets that decode without error into a finished picture.
            var finished = packets.Count(p => decoder.DecodeVideo(p, 0, p.Length, decoded, 0, out var done) == 0 && done);
            Assert.True(finished > 0);
            Assert.Equal(new Resolution(Width, Height), decoded.Resolution);
        }
    }

    [Fact]
    public void DeInterlace_GivesFramesOfTheSameSize()
    {
        var packets = Encode(EncodingType.Mpeg4, 4);
        using (var decoder = new AvCodecNativeDecoder(EncodingType.Mpeg4, 1, 0, 3))
        using (var decoded = new AvCodecFrame())
        using (var output = new AvCodecFrame())
        {
            var results = new List<int>();
            foreach (var packet in packets)
                if (decoder.DecodeVideo(packet, 0, packet.Length, decoded, 0, out var finished) == 0 && finished)
                    results.Add(decoder.DeInterlace(decoded, output));

            // At least one DeInterlace call must return 0.
            Assert.Contains(0, results);
            Assert.Equal(new Resolution(Width, Height), output.Resolution);
        }
    }

    [Fact]
    public void Decoder_RejectsBadArgumentsAndUnknownCodecs()
    {
        using (var decoder = new AvCodecNativeDecoder(EncodingType.H264, 1, 0, 0))
        using (var frame = new AvCodecFrame())
        {
            // Offset 2 plus length 4 runs past the 4-byte buffer, which must throw
            // ArgumentException.
            Assert.Throws<ArgumentException>(() => decoder.DecodeVideo(new byte[4], 2, 4, frame, 0, out _));
            // A short packet the decoder cannot turn into a picture must give a result of 0 or
            // less with no finished frame.
            Assert.True(decoder.DecodeVideo(new byte[] { 0, 0, 0, 1, 0x65, 0xFF }, 0, 6, frame, 0, out var finished) <= 0);
            Assert.False(finished);
        }
        // A negative second constructor argument is rejected.
        Assert.Throws<ArgumentOutOfRangeException>(() => new AvCodecNativeDecoder(EncodingType.H264, -1, 0, 0));
        // An encoding with no codec mapping throws NotSupportedException.
        Assert.Throws<NotSupportedException>(() => AvCodecFrame.MapToAvCodecId(EncodingType.G711));
    }

    [Fact]
    public void FormatMappings_FollowTheCodec()
    {
        // The same Iyuv format maps to the full-range YUVJ420P for MJpeg but to YUV420P for H264.
        // The reverse mapping folds YUVJ420P back to Iyuv.
        Assert.Equal(AVPixelFormat.AV_PIX_FMT_YUVJ420P, AvCodecFrame.ToAvPixelFormat(AvFrameFormat.AvFrameIyuv, EncodingType.MJpeg));
        Assert.Equal(AVPixelFormat.AV_PIX_FMT_YUV420P, AvCodecFrame.ToAvPixelFormat(AvFrameFormat.AvFrameIyuv, EncodingType.H264));
        Assert.Equal(AvFrameFormat.AvFrameIyuv, AvCodecFrame.ToAvFrameFormat(AVPixelFormat.AV_PIX_FMT_YUVJ420P));
        Assert.Equal(YuvColorSpace.BT601, AvCodecFrame.ToColorSpace(AVColorSpace.AVCOL_SPC_SMPTE170M));
        Assert.Equal(AVCodecID.AV_CODEC_ID_HEVC, AvCodecFrame.MapToAvCodecId(EncodingType.Hevc));
    }
}
