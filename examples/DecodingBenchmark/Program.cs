using System;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Runtime.CompilerServices;
using Lantedor.AvCodec;
using Lantedor.Codec.Video;
using Lantedor.Media.Common;
using Lantedor.Media.Common.Hardware;
using Lantedor.Media.Video.Decoding;
using Lantedor.Nvidia;

namespace DecodingBenchmark
{
    /// <summary>
    /// Does the host's part for the decoding benchmark of Lantedor.Media.VideoDecoding: encodes H.264 frames at the
    /// benchmark's resolutions with Lantedor.Codec.AvCodec, packs them as the BenchmarkData.zip the product ships, and
    /// runs BenchmarkRunner with FileSystemStorage over them. This machine has no NVIDIA or QuickSync decoder; the
    /// decoder given for QuickSync is FFmpeg's software decoder, so the frames are decoded for real.
    ///
    /// Usage: DecodingBenchmark [workFolder] [picturesPerResolution]
    /// </summary>
    internal static class Program
    {
        private static int Main(string[] args)
        {
            var workFolder = Path.GetFullPath(args.Length > 0 ? args[0] : Path.Combine(Path.GetTempPath(), "DecodingBenchmark"));
            var pictures = args.Length > 1 ? int.Parse(args[1]) : 60;
            Directory.CreateDirectory(workFolder);
            Directory.SetCurrentDirectory(workFolder);
            // The benchmark keeps its results and frames in the product's machine data folder: here, the work folder.
            if (Environment.GetEnvironmentVariable("LANTEDOR_MACHINE_APPLICATION_DATA") == null)
                Environment.SetEnvironmentVariable("LANTEDOR_MACHINE_APPLICATION_DATA", Path.Combine(workFolder, "MachineData"));
            // FFmpeg reports only errors.
            ffmpeg.av_log_set_level(16);
            return Run(pictures);
        }

        /// <summary>Kept apart from Main so that the benchmark's static paths are read after the data folder is set.</summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static int Run(int pictures)
        {
            PackFrames(pictures);

            var specification = new BenchmarkSpecification(new HardwareConfiguration(isNvidiaAvailable: false, isQuickSyncAvailable: true), new NvidiaDeviceInfo[0]);
            var runner = new BenchmarkRunner(specification, null,
                (name, context, encoding, surfaces) => throw new NotSupportedException("No NVIDIA decoder on this machine"),
                (adapter, mode, encoding) => new SoftwareDecoder(encoding, 1),
                device => new CudaContext(device),
                FileSystemStorage.GetEncodedFrames, FileSystemStorage.GetRenderFrames, FileSystemStorage.WriteBenchmarkDataToFile,
                FileSystemStorage.EnsureFramesExist, TimeSpan.FromSeconds(1));
            runner.ProgressChanged += (sender, e) => Console.WriteLine($"Progress: {e.Progress}%");

            var result = runner.Run();

            foreach (var card in result.MaxFrameRatesAt1080PPerCard)
                Console.WriteLine($"Estimated decode rate at 1080p: {card.Key} = {card.Value} fps");
            foreach (var point in FileSystemStorage.ReadBenchmarkDataFromFile()?.DataPoints ?? new BenchmarkDataPoint[0])
                Console.WriteLine($"Data point {point.Kind} {point.Data.Codec}: fps = {point.Data.CoefficientA:G4} * pixels^{point.Data.CoefficientB:G4}");
            Console.WriteLine($"Results written to {GpuUsageEvaluator.BenchmarkDataPointsPath}");
            return result.MaxFrameRatesAt1080PPerCard.Count > 0 ? 0 : 1;
        }

        /// <summary>Encodes the H.264 frames of every benchmark resolution into BenchmarkData.zip, as "&lt;w&gt;x&lt;h&gt;_h264/&lt;n&gt;".</summary>
        private static void PackFrames(int pictures)
        {
            if (File.Exists(Constants.ZipFileName))
                File.Delete(Constants.ZipFileName);
            if (Directory.Exists(Constants.BaseFolderPath))
                Directory.Delete(Constants.BaseFolderPath, true);

            using (var zip = ZipFile.Open(Constants.ZipFileName, ZipArchiveMode.Create))
            {
                foreach (var resolution in Constants.SupportedResolutions)
                {
                    var stopwatch = Stopwatch.StartNew();
                    var frames = FrameEncoder.Encode(EncodingType.H264, resolution, pictures);
                    var folder = Path.GetFileName(Constants.GetFramesPath(EncodingType.H264, resolution));
                    for (var i = 0; i < frames.Count; i++)
                        using (var entry = zip.CreateEntry(folder + "/" + i).Open())
                            entry.Write(frames[i], 0, frames[i].Length);
                    Console.WriteLine($"Encoded {frames.Count} H.264 frames at {resolution} in {stopwatch.Elapsed.TotalSeconds:F1} s");
                }
            }
        }
    }
}
