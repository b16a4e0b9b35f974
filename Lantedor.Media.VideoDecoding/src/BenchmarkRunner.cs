/*
 * Measures how fast the available hardware can decode and render video, and turns the measurements
 * into per-GPU performance curves. Run makes sure the sample frames exist, then pulls data points
 * lazily from GenerateDataPoints. That method runs QuickSync decode tests, then Nvidia decode
 * tests on a pool of worker threads, then Nvidia Direct3D render tests, and raises ProgressChanged
 * as each test finishes. Each test set gives frames per second at several resolutions, fitted to
 * the curve fps = a * pixels^b; sets that threw or have too few points become null and are
 * dropped. Decoders, CUDA contexts, frame loading and result writing all go through delegates
 * passed to the constructor.
 */
namespace Lantedor.Media.Video.Decoding
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Diagnostics;
    using System.IO;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using Lantedor.Codec.Video;
    using Lantedor.Diagnostics.Logging;
    using Lantedor.Media.Common;
    using Lantedor.Media.Common.Hardware;
    using Lantedor.Memory;
    using Lantedor.Nvidia;
    using Lantedor.QuickSync;
    using Lantedor.Threading.Tasks;
    using Lantedor.DirectX;
    using Lantedor.Video.IO;
    using MathNet.Numerics;
    using Lantedor.Codec.Multiplatform;

    /// <summary>
    /// Executes benchmarks with the information available in the provided <see cref="BenchmarkSpecification"/>.
    /// </summary>
    public class BenchmarkRunner : IBenchmarkRunner
    {

        /// <summary>
        /// Creates a CUDA context for a device; each decode or render pass over a device makes one
        /// and releases it in a finally block.
        /// </summary>
        private readonly Func<CudaDevice, Nvidia.ICudaContext> m_cudaContextConstructor;

        /// <summary>
        /// Number of timed runs handed to Constants.AverageNLastRun after the single untimed
        /// warm-up run.
        /// </summary>
        private const int RunCount = 3;

        /// Max number of decoders to run in parallel during the benchmarking process.
        /// This value makes sure the benchmarking tool doesn't saturate with lots of parallel decoders. Instead
        /// it clones 8 decoders at a time and waits for them to complete decoding.
        public static int MaxNumberOfThreads = 8;

        /// <summary>
        /// Max number of decoders to run in parallel during the benchmarking process.
        /// </summary>
        public static int NumberParallelDecoders = Math.Min(Environment.ProcessorCount, MaxNumberOfThreads);

        /// <summary>
        /// Used only to log warnings when a device, codec or resolution fails during benchmarking.
        /// </summary>
        private static readonly ILogger Logger = GlobalLogManager.GetClassLogger(typeof(BenchmarkRunner));
        private readonly ID3DContext m_d3DContext;
        private readonly Action m_ensureFramesExist;
        private readonly Func<string, IEnumerable<EncodedFrame>> m_getEncodedFrames;
        private readonly Func<string, byte[]> m_getRenderedFrames;
        private readonly BenchmarkSpecification m_benchmarkSpecification;
        private readonly Func<string, Nvidia.ICudaContext, EncodingType, int, INativeNvidiaDecoder> m_nvidiaConstructor;
        private readonly Func<int, PerformanceMode, EncodingType, INativeQuickSyncDecoder> m_quicksyncConstructor;
        private readonly TimeSpan m_timeToRender;
        private readonly Action<BenchmarkData> m_writeBenchmarkData;
        /// <summary>
        /// Counts the tests finished across all phases; each progress event reports round(100 *
        /// m_progressIndex / total tests).
        /// </summary>
        private int m_progressIndex;

        /// <summary>
        /// Indicates whether there is an Nvidia card available for benchmarking.
        /// </summary>
        public bool IsNvidiaAvailable => m_benchmarkSpecification.Configuration.IsNvidiaAvailable;

        /// <summary>
        /// Indicates whether there is a QuickSync chip/graphics card available for benchmarking.
        /// </summary>
        public bool IsQuickSyncAvailable => m_benchmarkSpecification.Configuration.IsQuickSyncAvailable;

        /// <summary>
        /// Allows providing progress update of the benchmark execution.
        /// </summary>
        public event EventHandler<ProgressUpdateEventArgs> ProgressChanged;

        /// <summary>
        /// A static constructor runs once, before the first instance is created or any static
        /// member is used, so the codec libraries are loaded before any decoder is built.
        /// </summary>
        static BenchmarkRunner()
        {
            // Runs here rather than in the instance constructors, so it happens once per process
            // however many runners are created.
            CodecLoader.EnsureLoaded();
        }

        /// <summary>
        /// Constructor that allows stubbing in the underlying dependencies for decoding and benchmarking.
        /// </summary>
        public BenchmarkRunner(BenchmarkSpecification benchmarkSpecification, ID3DContext d3DContext,
            Func<string, Nvidia.ICudaContext, EncodingType, int, INativeNvidiaDecoder> nvidiaConstructor,
            Func<int, PerformanceMode, EncodingType, INativeQuickSyncDecoder> quicksyncConstructor,
            Func<CudaDevice, Nvidia.ICudaContext> cudaContextConstructor,
            Func<string, IEnumerable<EncodedFrame>> getEncodedFrames,
            Func<string, byte[]> getRenderedFrames,
            Action<BenchmarkData> writeBenchmarkData,
            Action ensureFramesExist,
            TimeSpan timeToRender)
        {
            // Every dependency is stored without a null check; a null d3DContext is allowed and
            // only makes GetNvidiaRenderResults skip every device.
            m_benchmarkSpecification = benchmarkSpecification;
            m_d3DContext = d3DContext;
            m_nvidiaConstructor = nvidiaConstructor;
            m_quicksyncConstructor = quicksyncConstructor;
            m_cudaContextConstructor = cudaContextConstructor;
            m_getEncodedFrames = getEncodedFrames;
            m_getRenderedFrames = getRenderedFrames;
            m_writeBenchmarkData = writeBenchmarkData;
            m_ensureFramesExist = ensureFramesExist;
            m_timeToRender = timeToRender;
            // Progress starts at zero; later phases continue from whatever earlier phases left
            // here.
            m_progressIndex = 0;
        }

        /// <summary>
        /// Production constructor that returns the actual dependencies for decoding and benchmarking.
        /// </summary>
        public BenchmarkRunner(BenchmarkSpecification benchmarkSpecification, ID3DContext d3DContext) : this(benchmarkSpecification, d3DContext, (n, c, e, r) =>
            {
                // Each Nvidia decoder gets its own CUDA frame pool in NV12 format, bound to the
                // same context the decoder uses.
                return new NativeNvidiaDecoder(n, c, e, r, new NativeCudaFramePool("BenchmarkRunner", c, VideoFrameFormat.Nv12));
            },
            (i, p, e) => new NativeQuickSyncDecoder(i, p, e),
            (cudaDevice) => new CudaContext(cudaDevice), FileSystemStorage.GetEncodedFrames, FileSystemStorage.GetRenderFrames, FileSystemStorage.WriteBenchmarkDataToFile, FileSystemStorage.EnsureFramesExist, TimeSpan.FromSeconds(1))
        {
        }

        /// <summary>
        /// This method executes the benchmarking process based on the supported encoding types and hardware available.
        /// </summary>
        /// <returns>
        /// BenchmarkResultInfo containing estimates and hardware support info.
        /// </returns>
        public BenchmarkResultInfo Run()
        {
            // Must run before GenerateDataPoints, because every test reads its input frames
            // through m_getEncodedFrames or m_getRenderedFrames.
            m_ensureFramesExist();
            // ToArray drives the lazy GenerateDataPoints, so all benchmarks run here; null points
            // from failed or too-small test sets are filtered out.
            var benchmarkData = GenerateDataPoints().Where(x => x != null).ToArray();
            // The full set, including QuickSync and render points, is saved; only the H264 decode
            // points feed the estimate returned below.
            var benchmarkResult = new BenchmarkData(benchmarkData, m_benchmarkSpecification.Configuration);
            m_writeBenchmarkData(benchmarkResult);
            // True only when an Nvidia card is present and no render data point was produced.
            bool uiRenderCapable = IsNvidiaAvailable && !benchmarkData.Any(p => p.Kind == PerformanceInfoKind.ProcessPipelineAndRenderH264);
            // Keys are numbered like "1. GpuName"; the number keeps two cards with the same name
            // from clashing in the dictionary.
            var gpuResults = GetEstimateForEachCard(benchmarkData);
            var gpuNames = gpuResults.Keys;
            foreach (var gpu in GetSupportedNvidiaDevices())
            {
                // A supported device whose name already appears in any key has a measured
                // estimate, so it is not added again.
                if (gpuNames.Any(gpuName => gpuName.Contains(gpu.Description.GpuName)))
                {
                    continue;
                }
                // Devices that pass the hardware checks but have no H264 decode estimate are
                // listed with -1. With two measured cards, the next key is "3. GpuName".
                gpuResults.Add(gpuResults.Count + 1 + ". " + gpu.Description.GpuName, -1);
            }

            return new BenchmarkResultInfo(gpuResults, uiRenderCapable);
        }

        /// <summary>
        /// Decodes every frame in order, adds up the frames each call returns and divides by the
        /// elapsed seconds. For example, 300 frames decoded in 2.5 s gives 120 fps. Any work the
        /// frame sequence does while being enumerated is counted in the timing.
        /// </summary>
        private static float BenchmarkForParams<T>(IEnumerable<EncodedFrame> encodedFrames, Func<EncodedFrame, T, int> decodeFunc, T decoder)
        {
            var stopwatch = System.Diagnostics.Stopwatch.StartNew();
            var frameCount = encodedFrames.Select(x => decodeFunc.Invoke(x, decoder)).Sum();
            return (float)(frameCount / stopwatch.Elapsed.TotalSeconds);
        }

        /// <summary>
        /// Fits log(fps) = p0 + p1 * log(width * height) by least squares, so fps = a * pixels^b
        /// with a = e^p0 and b = p1. At least three resolutions are required; with two or fewer the
        /// result is null, which Run filters out.
        /// </summary>
        private static BenchmarkDataPoint CreateBenchmarkDataPoint(List<Tuple<Resolution, float>> results, string gpuName, EncodingType codec, PerformanceInfoKind perfInfoKind)
        {
            if (results.Count > 2)
            {
                double[] x, y;
                x = results.Select(r => r.Item1.Width * (double)r.Item1.Height).ToArray();
                y = results.Select(r => r.Item2).Select(f => Math.Log(f)).ToArray();
                double[] p = Fit.LinearCombination(x, y, _ => 1, Math.Log);
                double a = Math.Exp(p[0]);
                double b = p[1];
                return new BenchmarkDataPoint(perfInfoKind, new GpuPerformanceInfo(gpuName, codec, a, b));
            }
            return null;
        }


        /// <summary>
        /// Evaluates the fitted curve at 1920x1080 = 2,073,600 pixels. For example, with a =
        /// 1,000,000 and b = -0.5 the estimate is 1,000,000 / 1440, which rounds to 694 fps.
        /// </summary>
        private static int GetEstimateAt1080p(BenchmarkDataPoint benchmarkDataPoint)
        {
            return (int)Math.Round(benchmarkDataPoint.Data.CoefficientA * Math.Pow(1920.0 * 1080, benchmarkDataPoint.Data.CoefficientB));
        }

        /// <summary>
        /// Only H264 decode points are used, whether Nvidia or QuickSync, so QuickSync also appears
        /// as a numbered entry. Numbering follows the order of the input array.
        /// </summary>
        private static Dictionary<string, int> GetEstimateForEachCard(BenchmarkDataPoint[] benchmarkDataPoints)
        {
            return benchmarkDataPoints.Where(p => p.Kind == PerformanceInfoKind.Decode ||
                  p.Kind == PerformanceInfoKind.QuickSyncDecode).Where(p => p.Data.Codec == EncodingType.H264).
                Select((p, i) => Tuple.Create((i + 1) + ". " + p.Data.GpuString, GetEstimateAt1080p(p))).ToDictionary(x => x.Item1, y => y.Item2);
        }

        /// <summary>
        /// Keeps the resolutions, in the order Constants lists them, for which the hardware
        /// analyzer says this device can allocate a decoder for the given codec.
        /// </summary>
        private static List<Resolution> GetNvidiaSupportedResolutions(NvidiaDeviceDescription description, EncodingType encodingType)
        {
            return Constants.SupportedResolutions.
                Where(res => HardwareAnalyzer.MeetsMinimumRequirementsForResolution(description, encodingType, res.Width, res.Height) == DecoderAllocationDecision.Allocatable).ToList();
        }

        /// <summary>
        /// Devices that fail the minimum requirements are left out of every test, of the test count
        /// and of the -1 entries in Run.
        /// </summary>
        private IEnumerable<NvidiaDeviceInfo> GetSupportedNvidiaDevices()
        {
            return m_benchmarkSpecification.NvidiaDevices.Where(y => HardwareAnalyzer.MeetsMinimumRequirements(y.Description));
        }

        /// <summary>
        /// This is an iterator, so nothing below runs until Run enumerates it. Any exception,
        /// including the one thrown here, surfaces during the ToArray call.
        /// </summary>
        private IEnumerable<BenchmarkDataPoint> GenerateDataPoints()
        {
            // Starts the total used as the denominator for every progress percentage; per device,
            // the Jpeg render resolutions and each codec's decode resolutions are added.
            int numTests = IsQuickSyncAvailable ? 4 : 0;
            if (IsNvidiaAvailable)
            {
                foreach (var nvidiaDevice in GetSupportedNvidiaDevices())
                {
                    var renderResolutionCount = GetNvidiaSupportedResolutions(nvidiaDevice.Description, EncodingType.Jpeg).Count;
                    var otherCodecResolutionCount = Constants.SupportedCodecs.Sum(x => GetNvidiaSupportedResolutions(nvidiaDevice.Description, x).Count);
                    numTests += renderResolutionCount + otherCodecResolutionCount;
                }
                // When Nvidia is present but no device supports any resolution, the run stops
                // before any progress event is raised. This avoids dividing progress by zero.
                if (numTests == 0)
                {
                    throw new DataException("No supported resolutions for any the devices");
                }
            }

            // Reports 0% once, before any test, so listeners see the start even if the first test
            // is slow.
            ProgressChanged.Raise(this, new ProgressUpdateEventArgs(0));
            if (IsQuickSyncAvailable)
            {
                // Points are yielded as each codec finishes, so QuickSync progress events are
                // interleaved with Run's enumeration.
                foreach (var point in GetQuickSyncDecodeResults(numTests))
                {
                    yield return point;
                }
            }
            if (IsNvidiaAvailable)
            {
                // Both Nvidia methods build complete lists, so every decode test finishes before
                // any render test starts, and both finish before any Nvidia point is yielded.
                var decodeResults = GetNvidiaDecodeResults(numTests);
                var nvidiaRenderResults = GetNvidiaRenderResults(numTests);
                if (decodeResults != null)
                {
                    foreach (var point in decodeResults)
                    {
                        yield return point;
                    }
                }
                if (nvidiaRenderResults != null)
                {
                    foreach (var point in nvidiaRenderResults)
                    {
                        yield return point;
                    }
                }
            }
        }

        /// <summary>
        /// Creates NumberParallelDecoders worker threads. For each supported device, codec and
        /// resolution, it decodes the same clip on every thread at once and sums the rates, so the
        /// result is the device's total throughput with that many decoders. One failing test drops
        /// the remaining results for that device, and the threads are disposed after all devices.
        /// </summary>
        private IEnumerable<BenchmarkDataPoint> GetNvidiaDecodeResults(int totalNumTests)
        {
            var decodeThreads = new List<TaskWorkerThread>();
            var resultsTask = new List<BenchmarkDataPoint>();
            // NumberParallelDecoders is min(ProcessorCount, 8) when the type is initialized;
            // changing MaxNumberOfThreads afterwards does not change it.
            for (int i = 0; i < NumberParallelDecoders; i++)
            {
                decodeThreads.Add(new TaskWorkerThread($"BenchmarkDecoder#{i}", ThreadPriority.Normal, true, 100));
            }
            var progressUpdateBeforeRun = m_progressIndex;
            foreach (var nvidiaDevice in GetSupportedNvidiaDevices())
            {
                // One context per device is shared by all worker threads and by every decoder
                // created for that device.
                var cudaContext = m_cudaContextConstructor(nvidiaDevice.CudaDevice);
                // These track the current position only so the catch block can log where the
                // failure happened.
                var currentCodec = default(EncodingType);
                var currentResolution = Resolution.Zero;

                try
                {
                    foreach (var codec in Constants.SupportedCodecs)
                    {
                        currentCodec = codec;
                        var nvidiaResolutions = GetNvidiaSupportedResolutions(nvidiaDevice.Description, currentCodec);
                        var cumulativeResults = new List<Tuple<Resolution, float>>();
                        foreach (var resolution in nvidiaResolutions)
                        {
                            currentResolution = resolution;

                            // The lambda captures currentResolution and currentCodec. The values
                            // stay fixed while it runs because the next line blocks until every
                            // task has finished.
                            var decodeTasks = decodeThreads.Select(t => t.ExecuteAsync(() => GetNvidiaDecodeSingleResult(nvidiaDevice, totalNumTests, currentResolution, currentCodec, cudaContext)));
                            // Each task returns one decoder's fps; summing them gives the combined
                            // rate. If any task fails, the exception is rethrown here and handled
                            // by the catch below.
                            var decodeResult = TaskEx.GetResultOrRethrow(Task.WhenAll(decodeTasks)).Sum();
                            cumulativeResults.Add(Tuple.Create(resolution, decodeResult));

                            // Advances once per resolution, not once per thread. For example, 5 of
                            // 20 tests done reports 25%.
                            ProgressChanged.Raise(this, new ProgressUpdateEventArgs((int)Math.Round(1.0 * 100 * ++m_progressIndex / totalNumTests)));
                        }
                        // A codec with fewer than three supported resolutions adds null here.
                        resultsTask.Add(CreateBenchmarkDataPoint(cumulativeResults, nvidiaDevice.Description.GpuName, currentCodec, PerformanceInfoKind.Decode));
                    }
                }
                catch (Exception e)
                {
                    Logger.Warning?.TraceMethod(e, $"Unable to run benchmark for {nvidiaDevice} and codec {currentCodec} at {currentResolution}...", nameof(GetNvidiaDecodeResults));
                    // Moves the counter to the value captured at the start of the method plus this
                    // device's full test count across all codecs, so the bar jumps past the tests
                    // that were skipped.
                    m_progressIndex = progressUpdateBeforeRun + Constants.SupportedCodecs.Sum(x => GetNvidiaSupportedResolutions(nvidiaDevice.Description, x).Count);
                    ProgressChanged.Raise(this, new ProgressUpdateEventArgs((int)Math.Round(100.0 * (progressUpdateBeforeRun + Constants.SupportedCodecs.Sum(x => GetNvidiaSupportedResolutions(nvidiaDevice.Description, x).Count)) / totalNumTests)));
                }
                finally
                {
                    // Runs on success and on failure, so each device's context is released before
                    // the next device's context is created.
                    cudaContext.Release();
                }
            }
            decodeThreads.ForEach(t => t.Dispose());
            return resultsTask;
        }

        /// <summary>
        /// Builds a fresh decoder for this call, so each worker thread decodes with its own
        /// instance. The first pass is untimed warm-up; only the later passes produce the returned
        /// rate.
        /// </summary>
        private float GetNvidiaDecodeSingleResult(NvidiaDeviceInfo gpu, int totalNumTests, Resolution resolution, EncodingType codec, ICudaContext cudaContext)
        {
            float decodeResult = 0f;
            var encodedFrames = m_getEncodedFrames(Constants.GetFramesPath(codec, resolution));
            using (var nvidiaDecoder = m_nvidiaConstructor("", cudaContext, codec, 8))
            {
                BenchmarkForParams(encodedFrames, DecodeNative, nvidiaDecoder);
                decodeResult = Constants.AverageNLastRun(RunCount, () => BenchmarkForParams(encodedFrames, DecodeNative, nvidiaDecoder));
            }
            return decodeResult;
        }

        /// <summary>
        /// For each device that has a Direct3D adapter, decodes one JPEG per supported resolution
        /// and measures how many times per second the decoded CUDA frame can be drawn to a Direct3D
        /// surface. Rates are fitted into a render data point. If any device throws, the list
        /// becomes null, and Run then receives no render points.
        /// </summary>
        private IEnumerable<BenchmarkDataPoint> GetNvidiaRenderResults(int totalNumTests)
        {
            List<BenchmarkDataPoint> results = new List<BenchmarkDataPoint>();
            foreach (var nvidiaDevice in GetSupportedNvidiaDevices())
            {
                if (nvidiaDevice.D3DAdapterIds.Count == 0 || m_d3DContext == null)
                {
                    // This device doesn't have a display and as such cannot paint video, we'll skip it for now.
                    continue;
                }
                // Only the first adapter of the device is used for rendering.
                var adapterID = nvidiaDevice.D3DAdapterIds[0];
                var cudaContext = m_cudaContextConstructor(nvidiaDevice.CudaDevice);
                var progressUpdateBeforeRun = m_progressIndex;
                var currentResolution = Resolution.Zero;
                try
                {
                    var cumulativeResults = new List<Tuple<Resolution, float>>();
                    foreach (var resolution in GetNvidiaSupportedResolutions(nvidiaDevice.Description, EncodingType.Jpeg))
                    {
                        currentResolution = resolution;

                        // A new decoder and Direct3D device are created for each resolution and
                        // disposed together at the end of the block.
                        using (var decoder = m_nvidiaConstructor("", cudaContext, EncodingType.Jpeg, 1))
                        using (var device = m_d3DContext.CreateDeviceForAdapter(adapterID))
                        {
                            string path = System.IO.Path.Combine(Constants.BaseFolderPath, "RenderFrames", $"{currentResolution.Width}x{currentResolution.Height}.jpg");
                            var frameAsArray = m_getRenderedFrames(path);
                            // Decodes the whole file in one call; if it yields no frame, this
                            // resolution adds no sample and the progress counter does not advance.
                            var outputFrames = decoder.DecodeFrame(frameAsArray, 0, frameAsArray.Length, 0, new Stopwatch(), CancellationToken.None);
                            if (outputFrames.Count > 0)
                            {
                                var cudaFrame = outputFrames[0].Frame;
                                // The interop surface matches the decoded frame's size and lives
                                // on the Direct3D device created for this adapter.
                                using (InteropSurface r = new InteropSurface(cudaFrame.CudaContext, cudaFrame.Resolution.Width, cudaFrame.Resolution.Height, device))
                                {
                                    // This first render is not timed, so one-time setup cost is
                                    // kept out of the measured rate.
                                    cudaFrame.RenderTo(r);

                                    var stopwatch = System.Diagnostics.Stopwatch.StartNew();
                                    int last = 0;
                                    // Renders in a loop for m_timeToRender, which is one second in
                                    // production. For example, 480 renders in 1.002 s gives about
                                    // 479 fps.
                                    while (stopwatch.Elapsed < m_timeToRender)
                                    {
                                        cudaFrame.RenderTo(r);
                                        last++;
                                    }
                                    cumulativeResults.Add(Tuple.Create(resolution, (last) / (float)stopwatch.Elapsed.TotalSeconds));

                                    ProgressChanged.Raise(this, new ProgressUpdateEventArgs((int)Math.Round(1.0 * 100 * ++m_progressIndex / totalNumTests)));
                                }
                            }
                            // Disposed after the interop surface's using block has closed, so the
                            // frame is no longer in use when it is released.
                            outputFrames.ForEach(x => x.Dispose());
                        }
                    }
                    results.Add(CreateBenchmarkDataPoint(cumulativeResults, nvidiaDevice.Description.GpuName, EncodingType.Jpeg, PerformanceInfoKind.ProcessPipelineAndRenderH264));
                }
                catch (Exception e)
                {
                    Logger.Warning?.TraceMethod(e, $"Unable to run benchmark for {nvidiaDevice} and codec {EncodingType.Jpeg} at {currentResolution}...", nameof(GetNvidiaRenderResults));
                    // Skips the counter past all of this device's render resolutions, using the
                    // value from before the device started.
                    m_progressIndex = progressUpdateBeforeRun + GetNvidiaSupportedResolutions(nvidiaDevice.Description, EncodingType.Jpeg).Count;
                    ProgressChanged.Raise(this, new ProgressUpdateEventArgs((int)Math.Round(1.0 * 100 * (progressUpdateBeforeRun + GetNvidiaSupportedResolutions(nvidiaDevice.Description, EncodingType.Jpeg).Count) / totalNumTests)));
                    results = null;
                }
                finally
                {
                    cudaContext.Release();
                }
            }
            return results;
        }

        /// <summary>
        /// Benchmarks QuickSync for H264 and then H265 at every supported resolution, with a new
        /// single decoder per resolution. This is an iterator, so each codec's tests run only when
        /// the caller asks for the next point.
        /// </summary>
        private IEnumerable<BenchmarkDataPoint> GetQuickSyncDecodeResults(int totalNumTests)
        {
            int progressUpdateBeforeRun = m_progressIndex;
            foreach (var encodingType in new[] { EncodingType.H264, EncodingType.H265 })
            {
                List<Tuple<Resolution, float>> cumulativeResults = new List<Tuple<Resolution, float>>();
                Resolution currentResolution = Resolution.Zero;
                try
                {
                    foreach (var resolution in Constants.SupportedResolutions)
                    {
                        currentResolution = resolution;
                        IEnumerable<EncodedFrame> encodedFrames;
                        // The decoder lives only for one resolution, so each resolution starts
                        // from a freshly built decoder.
                        using (var quickSyncDecoder = m_quicksyncConstructor(1, PerformanceMode.Speed, encodingType))
                        {
                            encodedFrames = m_getEncodedFrames(Constants.GetFramesPath(encodingType, currentResolution));
                            // Untimed warm-up pass, as in the Nvidia path.
                            BenchmarkForParams(encodedFrames, DecodeQuickSync, quickSyncDecoder);
                            var postReleaseResult = Constants.AverageNLastRun(RunCount, () => BenchmarkForParams(encodedFrames, DecodeQuickSync, quickSyncDecoder));
                            ProgressChanged.Raise(this, new ProgressUpdateEventArgs((int)Math.Round(1.0 * 100 * ++m_progressIndex / totalNumTests)));
                            cumulativeResults.Add(Tuple.Create(currentResolution, postReleaseResult));
                        }
                    }
                }
                catch (Exception e)
                {
                    Logger.Warning?.TraceMethod(e, $"Unable to run benchmark for QuickSync in {encodingType} at {currentResolution}...", nameof(GetQuickSyncDecodeResults));
                    // A failure at any resolution discards the whole codec's results, including
                    // resolutions that already succeeded.
                    cumulativeResults = null;
                    // Moves the counter to one full codec's resolution count past the value
                    // captured before the first codec.
                    m_progressIndex = progressUpdateBeforeRun + Constants.SupportedResolutions.Length;
                    ProgressChanged.Raise(this, new ProgressUpdateEventArgs((int)Math.Round(100.0 * (progressUpdateBeforeRun + Constants.SupportedResolutions.Length) / totalNumTests)));
                }
                // We'll give it a bogus GPU name instead of concatenating all the different non-nvidia cards
                yield return cumulativeResults == null ? null : CreateBenchmarkDataPoint(cumulativeResults, "QuickSync", encodingType, PerformanceInfoKind.QuickSyncDecode);
            }
        }

        /// <summary>
        /// Frames are disposed as soon as they are counted, so the benchmark measures decode rate
        /// without holding any output.
        /// </summary>
        internal static int DecodeNative(EncodedFrame frames, INativeNvidiaDecoder decoder)
        {
            var decodeResults = decoder.DecodeFrame(frames.Data, 0, frames.Data.Length, frames.Id, new Stopwatch(), CancellationToken.None);
            decodeResults.ForEach(x => x.Dispose());
            return decodeResults.Count;
        }

        /// <summary>
        /// Fills a local list with whatever the decoder outputs for this input, hands each frame
        /// back through Recycle and returns how many there were.
        /// </summary>
        internal static int DecodeQuickSync(EncodedFrame frames, INativeQuickSyncDecoder decoder)
        {
            List<Frame> frames1 = new List<Frame>();
            decoder.Decode(frames.Data, 0, frames.Data.Length, frames.Id, frames1, new Stopwatch(), CancellationToken.None);
            frames1.ForEach(f => decoder.Recycle(f));
            return frames1.Count;
        }
    }
}
