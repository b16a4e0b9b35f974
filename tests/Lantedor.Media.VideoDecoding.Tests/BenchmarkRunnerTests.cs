using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using DecodingBenchmark;
using Lantedor.Media.Common;
using Lantedor.Media.Common.Hardware;
using Lantedor.Media.Video.Decoding;
using Xunit;

internal static class MachineData
{
    public static readonly string Folder = Path.Combine(Path.GetTempPath(), "Lantedor.Media.Video.Decoding.Tests." + Guid.NewGuid().ToString("N"));

    static MachineData()
    {
        // The benchmark's results and frames live in the product's machine data folder; point it at a temporary one
        // before the benchmark's types read it. Each test class that reaches those types starts here (the classes
        // run in parallel, in any order).
        Directory.CreateDirectory(Folder);
        Environment.SetEnvironmentVariable("LANTEDOR_MACHINE_APPLICATION_DATA", Folder);
        AppDomain.CurrentDomain.DomainUnload += (sender, e) => Directory.Delete(Folder, true);
    }

    /// <summary>Runs the static constructor, if it has not run yet.</summary>
    public static void Ensure() { }
}

public class BenchmarkRunnerTests
{
    private static readonly string s_machineData = MachineData.Folder;

    public BenchmarkRunnerTests() => MachineData.Ensure();

    private static BenchmarkRunner CreateRunner(HardwareConfiguration configuration, IReadOnlyList<NvidiaDeviceInfo> nvidia, Func<string, IEnumerable<EncodedFrame>> getEncodedFrames)
        => new BenchmarkRunner(new BenchmarkSpecification(configuration, nvidia), null,
            (name, context, encoding, surfaces) => throw new NotSupportedException(),
            (adapter, mode, encoding) => new SoftwareDecoder(encoding, 1),
            device => throw new NotSupportedException(),
            getEncodedFrames, FileSystemStorage.GetRenderFrames, FileSystemStorage.WriteBenchmarkDataToFile, () => { }, TimeSpan.FromSeconds(1));

    [Fact]
    public void Run_DecodesTheStoredFramesAndWritesTheFittedResults()
    {
        // One short H.264 clip, stored as the benchmark stores frames (one file per frame, named by number), stands
        // in for every H.264 resolution; there are no HEVC frames.
        var clipFolder = Path.Combine(s_machineData, "clip");
        Directory.CreateDirectory(clipFolder);
        // The encoder holds back pictures (more with more cores) before the first frame comes out; the example's
        // encoder gives the count asked for all the same.
        var frames = FrameEncoder.Encode(EncodingType.H264, new Resolution(320, 240), 5);
        Assert.Equal(5, frames.Count);
        for (var i = 0; i < frames.Count; i++)
            File.WriteAllBytes(Path.Combine(clipFolder, i.ToString()), frames[i]);
        var runner = CreateRunner(new HardwareConfiguration(false, true), new NvidiaDeviceInfo[0],
            path => path.EndsWith("_h264") ? FileSystemStorage.GetEncodedFrames(clipFolder) : throw new DirectoryNotFoundException(path));
        var progress = new List<int>();
        runner.ProgressChanged += (sender, e) => progress.Add(e.Progress);

        var result = runner.Run();

        Assert.Equal("1. QuickSync", result.MaxFrameRatesAt1080PPerCard.Keys.Single());
        Assert.True(result.MaxFrameRatesAt1080PPerCard.Values.Single() > 0);
        Assert.False(result.RenderFail);
        var stored = FileSystemStorage.ReadBenchmarkDataFromFile();
        var point = stored.DataPoints.Single();
        Assert.Equal((PerformanceInfoKind.QuickSyncDecode, EncodingType.H264), (point.Kind, point.Data.Codec));
        Assert.True(stored.Configuration.IsQuickSyncAvailable);
        Assert.Equal(100, progress.Last());
    }

    [Fact]
    public void Run_RefusesNvidiaDevicesWithoutSupportedResolutions()
    {
        var fermi = new NvidiaDeviceInfo(CudaDevice.First, new NvidiaDeviceDescription(1L << 30, "Old GPU", 1, 2), new int[0]);
        var runner = CreateRunner(new HardwareConfiguration(true, false), new[] { fermi }, path => Enumerable.Empty<EncodedFrame>());

        Assert.Throws<DataException>(() => runner.Run());
    }
}

public class FileSystemStorageTests
{
    public FileSystemStorageTests() => MachineData.Ensure();

    [Fact]
    public void EncodedFrames_AreReadInNumericOrder()
    {
        var folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(folder);
        try
        {
            foreach (var id in new[] { 10, 9, 1 })
                File.WriteAllBytes(Path.Combine(folder, id.ToString()), new[] { (byte)id });

            Assert.Equal(new long[] { 1, 9, 10 }, FileSystemStorage.GetEncodedFrames(folder).Select(f => f.Id));
            Assert.Equal(new byte[] { 10 }, FileSystemStorage.GetEncodedFrames(folder).Last().Data);
        }
        finally
        {
            Directory.Delete(folder, true);
        }
    }

    [Fact]
    public void FramesPath_NamesTheCodecFolder()
    {
        Assert.EndsWith("1920x1080_hevc", Constants.GetFramesPath(EncodingType.H265, new Resolution(1920, 1080)));
        Assert.EndsWith("1280x720_Mpeg4", Constants.GetFramesPath(EncodingType.Mpeg4, new Resolution(1280, 720)));
    }
}
