/*
 * Tests the media common types on fixed inputs: encoding kinds, frame dimension arithmetic, GPU
 * usage estimates, play speed steps, a timed batcher, a statistics accumulator, a two-case union
 * and DataContract round trips. The test classes share no state. RoundTrip writes a value to a
 * memory stream and reads it back with the same serializer.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Threading;
using Lantedor.Media.Common;
using Lantedor.Media.Common.Hardware;
using Lantedor.VideoSurveillance.Common.Enumerations;
using Xunit;

public class EncodingTypeTests
{
    [Fact]
    public void Kinds_FollowTheVideoAndAudioRanges()
    {
        Assert.True(EncodingType.H265.IsVideo());
        Assert.True(EncodingType.MJpeg.AllFramesAreKeyFrames());
        Assert.True(EncodingType.Mp3.IsAudio());
        Assert.True(EncodingType.Metadata.IsMetadata());
        Assert.False(EncodingType.Unknown.IsMetadata() || EncodingType.None.IsVideo());
        Assert.True(EncodingType.Hevc.IsVideoSupportedByMp4Format());
        Assert.True(EncodingType.Hevc.IsHighCpuEncoding());
    }
}

public class VideoFrameDimensionTests
{
    [Fact]
    public void FromResolution_PadsTheStrideAndCropsThePadding()
    {
        var dimension = VideoFrameDimension.FromResolution(new Resolution(1920, 1080));

        // The height of 1080 is stored padded to 1088, and the 8 extra rows are cropped at the
        // bottom. The cropped and rendering sizes stay at 1920x1080.
        Assert.Equal(new Resolution(1920, 1088), dimension.StrideResolution);
        Assert.Equal(8, dimension.Cropping.Bottom);
        Assert.Equal(new Resolution(1920, 1080), dimension.CroppedBufferResolution);
        Assert.Equal(new Resolution(1920, 1080), dimension.RenderingResolution);
        // YV12 takes 1.5 bytes per pixel and the size is counted on the stride: 1920*1088*1.5 =
        // 3133440. The cropped 1080 rows would give only 3110400.
        Assert.Equal(3133440, dimension.GetPixelBufferSizeInBytes(VideoFrameFormat.Yv12));
    }

    [Fact]
    public void RenderingResolution_AppliesAspectRatioAndRotation()
    {
        var dimension = VideoFrameDimension.FromResolution(new Resolution(720, 576), new PixelAspectRatio(4, 3));

        // With 4:3 pixels, the 720 stored columns render 720*4/3 = 960 wide, and the height stays
        // 576.
        Assert.Equal(new Resolution(960, 576), dimension.RenderingResolution);
        var rotated = dimension.Rotate(new VideoRotation(90));
        // A 90-degree rotation swaps the rendered sides to 576x960. Rotating by None returns an
        // equal dimension.
        Assert.Equal(new Resolution(576, 960), rotated.RenderingResolution);
        Assert.Equal(dimension, dimension.Rotate(VideoRotation.None));
        // MakePixelsSquare keeps the rendered 960x576.
        Assert.Equal(new Resolution(960, 576), dimension.MakePixelsSquare().RenderingResolution);
    }

    [Fact]
    public void Rotate_KeepsAnUnknownAspectRatio()
    {
        var dimension = VideoFrameDimension.FromResolution(new Resolution(720, 576), PixelAspectRatio.Unknown);

        var rotated = dimension.Rotate(new VideoRotation(90));

        Assert.Equal(PixelAspectRatio.Unknown, rotated.PixelAspectRatio);
        // With an unknown pixel ratio nothing is stretched, so the rotation just swaps the stored
        // 720x576.
        Assert.Equal(new Resolution(576, 720), rotated.RenderingResolution);
    }

    [Fact]
    public void Downscale_FitsTheRenderingResolutionInTheMaximum()
    {
        var dimension = VideoFrameDimension.FromResolution(new Resolution(3840, 2160));

        var downscaled = dimension.Downscale(new Resolution(1920, 1080));

        // 3840x2160 is scaled down by half to fit 1920x1080.
        Assert.Equal(new Resolution(1920, 1080), downscaled.RenderingResolution);
        // A maximum larger than the frame leaves the dimension unchanged, so there is no
        // upscaling. A zero side is rejected.
        Assert.Equal(dimension, dimension.Downscale(new Resolution(4000, 4000)));
        Assert.Throws<ArgumentOutOfRangeException>(() => dimension.Downscale(new Resolution(0, 100)));
    }
}

public class GpuUsageEvaluatorTests
{
    /// <summary>
    /// 4L &lt;&lt; 30 is 4 GiB of memory. GPU A's name matches the benchmark point below.
    /// </summary>
    private static readonly NvidiaDeviceInfo Gpu = new NvidiaDeviceInfo(CudaDevice.First, new NvidiaDeviceDescription(4L << 30, "GPU A", 0, 5), new[] { 0 });

    [Fact]
    public void Estimates_UseTheMatchingDataPointElseTheFamilyDefaults()
    {
        // 100% of the GPU decodes a * pixels^b = 1e8 / 2073600 ≈ 48.2 fps at 1080p.
        var evaluator = new GpuUsageEvaluator(new[]
        {
            new BenchmarkDataPoint(PerformanceInfoKind.NvidiaDecodeFramerate, new GpuPerformanceInfo("GPU A", EncodingType.H264, 1e8, -1)),
        });

        // 24.1 fps is half the 48.2 fps that uses the whole GPU, so the estimate is 50. The point
        // was measured for H264 but still applies to this Hevc query.
        var matched = evaluator.EstimateVideoEngineUsageForNvidia(Gpu, 1920, 1080, 24.1, EncodingType.Hevc);
        var quickSync = evaluator.EstimateGpuUsageForQuickSync(1920, 1080, 30, EncodingType.H264);

        Assert.Equal(50, matched.Value, 0);
        // Without a QuickSync data point, the estimate is the class's default value.
        Assert.Equal(GpuUsageEvaluator.DefaultVpUsageValueOnQuickSync, quickSync.Value);
        var other = new NvidiaDeviceInfo(CudaDevice.First, new NvidiaDeviceDescription(1L << 30, "GPU B", 0, 3), new int[0]);
        // GPU B has no benchmark point, so the estimate comes from the family formula: 62208000
        // pixels per second * 2.90709E-07 + 1.78 ≈ 19.86.
        Assert.Equal(1920 * 1080 * 30 * 2.90709E-07 + 1.78, evaluator.EstimateVideoEngineUsageForNvidia(other, 1920, 1080, 30, EncodingType.H264).Value, 6);
        var tooOld = new NvidiaDeviceInfo(CudaDevice.First, new NvidiaDeviceDescription(1L << 30, "GPU C", 0, 4), new int[0]);
        Assert.Throws<ArgumentException>(() => evaluator.EstimateVideoEngineUsageForNvidia(tooOld, 640, 480, 30, EncodingType.H264));
    }
}

public class PlaySpeedTests
{
    [Fact]
    public void Steps_StayInTheirDirectionAndSwitchToKeyFramesWhenFast()
    {
        // Each step keeps its direction: normal goes to 2, -10 goes to -8, and reverse default
        // goes to -1.
        Assert.Equal(2, PlaySpeed.Normal.NextPlaySpeed.NominalSpeedValue);
        Assert.Equal(-8, new PlaySpeed(-10).NextPlaySpeed.NominalSpeedValue);
        Assert.Equal(-1, PlaySpeed.ReverseDefault.NextPlaySpeed.NominalSpeedValue);
        // Speed 10 decodes key frames only and speed 4 does not. A speed of zero is rejected.
        Assert.True(new PlaySpeed(10).IsKeyFrameOnly);
        Assert.False(new PlaySpeed(4).IsKeyFrameOnly);
        Assert.Throws<ArgumentException>(() => new PlaySpeed(0));
    }
}

public class BatcherTests
{
    [Fact]
    public void Batcher_DeliversQueuedItemsTogetherAndFlushesOnDispose()
    {
        var batches = new List<List<int>>();
        var first = new ManualResetEventSlim();
        // The interval outlasts the test (disposing ends the wait), so 2 and 3 are queued before the next batch.
        var batcher = new BatcherWithInvocation<int>(batch => { lock (batches) batches.Add(batch); first.Set(); }, TimeSpan.FromSeconds(30));

        batcher.AddToBatch(1);
        // Waiting for the first delivery keeps item 1 in a batch of its own before 2 and 3 are
        // queued.
        Assert.True(first.Wait(30000));
        batcher.AddToBatch(2);
        batcher.AddToBatch(3);
        // FlushAndDispose delivers the queued 2 and 3 as a final batch. Adding after that throws
        // ObjectDisposedException.
        batcher.FlushAndDispose();

        Assert.Equal(new[] { 1, 2, 3 }, batches.SelectMany(b => b));
        Assert.Equal(new[] { 2, 3 }, batches.Last());
        Assert.Throws<ObjectDisposedException>(() => batcher.AddToBatch(4));
    }
}

public class StatisticsAccumulatorTests
{
    [Fact]
    public void GetStats_CountsOnlyTheValuesAdded()
    {
        var acc = new StatisticsAccumulator();
        foreach (var v in new[] { 10.0, 20, 30, 40, 50 }) acc.Add(v);

        var stats = acc.GetStats();

        // The five values give min 10 and average 150 / 5 = 30. P95 lands on the largest value,
        // 50.
        Assert.Equal(10, stats.Min);
        Assert.Equal(30, stats.Average);
        Assert.Equal(50, stats.P95);
    }
}

public class UnionTests
{
    [Fact]
    public void Union_EvaluatesTheCaseItHolds()
    {
        // Implicit conversions choose the case from the type of the value assigned.
        Union<int, string> number = 4;
        Union<int, string> text = "four";

        Assert.Equal("int", number.Eval(i => "int", s => "string"));
        // The string case yields its length, 4. It still differs from the int case holding 4,
        // because the cases differ.
        Assert.Equal(4, text.Eval(i => i, s => s.Length));
        Assert.Equal<Union<int, string>>(Union<int, string>.Create(4), number);
        Assert.NotEqual(number, text);
    }

    [Fact]
    public void Union_HoldingNullHashesAndPrints()
    {
        // Casting null to string selects the string case.
        Union<int, string> none = (string)null;

        // A held null still hashes, and it prints as the case name with empty braces.
        Assert.Contains(none, new HashSet<Union<int, string>> { (string)null });
        Assert.Equal("String {  } ", none.ToString());
    }
}

public class DataContractTests
{
    private static T RoundTrip<T>(T value, params Type[] knownTypes)
    {
        var serializer = new DataContractSerializer(typeof(T), knownTypes);
        using (var stream = new MemoryStream())
        {
            serializer.WriteObject(stream, value);
            // The stream is rewound so that ReadObject starts at the written data.
            stream.Position = 0;
            return (T)serializer.ReadObject(stream);
        }
    }

    [Fact]
    public void DecodingModeChangeAndCodec_TravelThroughTheDataContractSerializer()
    {
        var inquiries = new DecoderSelectionInquiries();
        inquiries.AddDecision(new DecoderSelectionDecision(DecoderType.Nvidia, new DecoderSelectionLog(DecoderAllocationDecision.Accepted, "selected")));

        var change = RoundTrip(new DecodingModeChangeEventArgs(DecoderType.AvCodec, VideoFrameFormat.Nv12, inquiries));

        Assert.Equal(DecoderType.AvCodec, change.DecoderType);
        Assert.Equal(VideoFrameFormat.Nv12, change.FrameFormat);
        // The inquiries survive the round trip along with the decision that selected Nvidia.
        Assert.Equal(DecoderType.Nvidia, change.Inquiries.SelectedDecoderType);

        var codec = new SupportedCodec(EncodingType.H264, new EncoderParameters(2000000, true, 30, new Resolution(1920, 1080), 80, 15));
        // EncoderParameters is passed to the serializer as a known type.
        Assert.Equal(codec, RoundTrip(codec, typeof(EncoderParameters)));
        Assert.Equal(MotionDetectionError.NoMotionData, RoundTrip(MotionDetectionError.NoMotionData));
    }

    [Fact]
    public void PixelAspectRatio_TravelsThroughTheDataContractSerializer()
    {
        // 32:30 comes back equal to 16:15, the same ratio in lowest terms.
        Assert.Equal(new PixelAspectRatio(16, 15), RoundTrip(new PixelAspectRatio(32, 30)));
    }
}
