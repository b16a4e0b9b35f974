/*
 * Estimates, as a percentage, how much of an NVIDIA GPU's rendering capacity, its video decode
 * engine, or an Intel QuickSync device one stream of a given width, height, frame rate and codec
 * would use. Benchmark data points are fixed at construction, either passed in or read from an XML
 * file, and each estimate searches them by kind, GPU name and codec. A matching point feeds a
 * power-law model. Without a match, each method falls back in its own way and says so in the
 * message: a built-in render curve, per-family formulas keyed on compute capability, or a fixed 5
 * for QuickSync.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using Lantedor.Platform.Common;
using Lantedor.Synergis.Common.Config;

namespace Lantedor.Media.Common.Hardware
{
    public class GpuUsageEvaluator : IGpuUsageEvaluator
    {
        /// <summary>
        /// Read only by GetBenchmarkDataPoints, which the parameterless constructor calls at
        /// construction.
        /// </summary>
        public static readonly string BenchmarkDataPointsPath = Path.Combine(Define.Product.MachineApplicationData, "GpuPerformanceInfo.xml");
        /// <summary>
        /// Searched by every estimate and never modified afterwards; it must not be null, since
        /// FirstOrDefault throws on a null source, while an empty array sends every method to its
        /// fallback.
        /// </summary>
        private readonly BenchmarkDataPoint[] m_gpuPerformanceInfos;
        /// <summary>
        /// Returned by EstimateGpuUsageForQuickSync whatever the resolution or frame rate when no
        /// Intel point matches the codec.
        /// </summary>
        public static readonly double DefaultVpUsageValueOnQuickSync = 5;

        /// <summary>
        /// Chosen by GetNvidiaFamilyFromComputeCapability and used only to pick a formula in
        /// GetEstimatedVpUsage; Unknown has no formula there and makes it throw.
        /// </summary>
        private enum NvidiaFamily
        {
            Unknown,
            MaxwellGen1,
            MaxwellGen2,
            Kepler,
            Fermi
        }

        public GpuUsageEvaluator(BenchmarkDataPoint[] gpuPerformanceInfos) => m_gpuPerformanceInfos = gpuPerformanceInfos;

        public GpuUsageEvaluator() : this(GetBenchmarkDataPoints())
        {
        }

        public GpuUsageEstimation EstimateGpuUsageForNvidia(
            NvidiaDeviceInfo deviceInfo,
            int width,
            int height,
            double framesPerSecond,
            EncodingType codec)
        {
            // A match needs the render-framerate kind, the exact GPU name string and the exact
            // codec; if the file holds duplicates, the first one wins.
            var dataPoint = m_gpuPerformanceInfos.FirstOrDefault(g =>
                g.Kind == PerformanceInfoKind.NvidiaRenderFramerate &&
                g.Data.GpuString == deviceInfo.Description.GpuName && g.Data.Codec == codec);

            // Evaluate default data point if needed.
            if (dataPoint == null)
            {
                // These fixed coefficients stand in for every unmatched GPU, so all unknown
                // devices and codecs get the same render curve.
                var defaultDatapoint = new BenchmarkDataPoint(PerformanceInfoKind.NvidiaRenderFramerate, new GpuPerformanceInfo("Default", EncodingType.Mjpeg, -0.0003519798, 3226.79487));
                
                var estimatedUsage = EstimateUsage(width, height, framesPerSecond, defaultDatapoint);
                return new GpuUsageEstimation(estimatedUsage, $"No performance data for {deviceInfo.Description.GpuName} [{codec}], evaluating required Gpu Usage to default {estimatedUsage}%");
            }

            return new GpuUsageEstimation(EstimateUsage(width, height, framesPerSecond, dataPoint), string.Empty);
        }

        public GpuUsageEstimation EstimateVideoEngineUsageForNvidia(
            NvidiaDeviceInfo deviceInfo,
            int width,
            int height,
            double framesPerSecond,
            EncodingType codec)
        {
            // When the requested codec has no decode point, the same GPU's H264 point is used
            // before falling back to the formulas.
            var dataPoint = m_gpuPerformanceInfos.FirstOrDefault(g =>
                g.Kind == PerformanceInfoKind.NvidiaDecodeFramerate &&
                g.Data.GpuString == deviceInfo.Description.GpuName && g.Data.Codec == codec) ??
                            // Talk to developer before enumerating more codecs here. We only need one codec.
                            m_gpuPerformanceInfos.FirstOrDefault(g =>
                                g.Kind == PerformanceInfoKind.NvidiaDecodeFramerate &&
                                g.Data.GpuString == deviceInfo.Description.GpuName && g.Data.Codec == EncodingType.H264);

            // Evaluate default data point if needed.
            if (dataPoint == null)
            {
                // Example: capability 3.0 maps to Kepler, and 1920x1080 at 30 fps is 62,208,000
                // pixels per second, times 2.90709E-07 plus 1.78, about 19.86. Unlisted or 1.x
                // capabilities throw here instead of returning.
                var stepIncrement = GetEstimatedVpUsage(GetNvidiaFamilyFromComputeCapability(deviceInfo.ComputeCapability), width, height, framesPerSecond);

                return new GpuUsageEstimation(stepIncrement, $"No performance data for {deviceInfo.Description.GpuName}, evaluating Vp Usage per stream to default {stepIncrement}%");
            }

            return new GpuUsageEstimation(EstimateUsage(width, height, framesPerSecond, dataPoint), string.Empty);
        }

        /// <inheritdoc />
        public GpuUsageEstimation EstimateGpuUsageForQuickSync(
            int width,
            int height,
            double framesPerSecond,
            EncodingType codec)
        {
            // No device name is compared, so the first Intel encode-framerate point for the codec
            // applies to any QuickSync device.
            var dataPoint = m_gpuPerformanceInfos.FirstOrDefault(g => g.Kind == PerformanceInfoKind.IntelEncodeFramerate &&
                                                                      g.Data.Codec == codec);

            // Evaluate default data point if needed.
            return dataPoint == null
                ? new GpuUsageEstimation(DefaultVpUsageValueOnQuickSync, $"No performance data for QuickSync {codec}, evaluating Gpu Usage per stream to default {DefaultVpUsageValueOnQuickSync}%")
                : new GpuUsageEstimation(EstimateUsage(width, height, framesPerSecond, dataPoint), string.Empty);
        }

        /// <summary>
        /// CoefficientA times the pixel count raised to CoefficientB gives the benchmark frame rate
        /// at that resolution; the requested rate as a share of it is the percentage. For example,
        /// if the curve gives 600 fps, a 30 fps stream uses 30*100/600 = 5.
        /// </summary>
        private static double EstimateUsage(int width, int height, double framesPerSecond, BenchmarkDataPoint dataPoint)
        {
            double pixelsByFrames = dataPoint.Data.CoefficientA * Math.Pow(width * height, dataPoint.Data.CoefficientB);
            return framesPerSecond * 100 / pixelsByFrames;
        }

        /// <summary>
        /// Returns the data points only when the file exists and its root matches BenchmarkData; in
        /// every other case, including any exception while reading, it returns an empty array.
        /// </summary>
        private static BenchmarkDataPoint[] GetBenchmarkDataPoints()
        {
            try
            {
                if (File.Exists(BenchmarkDataPointsPath))
                {
                    using (XmlReader reader = XmlReader.Create(BenchmarkDataPointsPath))
                    {
                        var serializer = new XmlSerializer(typeof(BenchmarkData));
                        if (serializer.CanDeserialize(reader))
                        {
                            return ((BenchmarkData)serializer.Deserialize(reader)).DataPoints;
                        }
                    }
                }
            }
            catch
            {
                // Ignored. File might not exist or GpuBenchmark might not have been ran.
            }
            return new BenchmarkDataPoint[0];
        }

        /// <summary>
        /// Usage grows linearly with pixels per second, plus a fixed per-stream offset; MaxwellGen2
        /// alone has no offset.
        /// </summary>
        private static double GetEstimatedVpUsage(
            NvidiaFamily family,
            int width,
            int height,
            double framerate)
        {
            switch (family)
            {
                case NvidiaFamily.MaxwellGen1:
                    return ((double)width * height * framerate * 9.74663E-08) + 1.04;
                case NvidiaFamily.MaxwellGen2:
                    return ((double)width * height * framerate * 9.04225E-08);
                case NvidiaFamily.Kepler:
                    return ((double)width * height * framerate * 2.90709E-07) + 1.78;
                case NvidiaFamily.Fermi:
                    return ((double)width * height * framerate * 5.43158E-07) + 3.46;
                default:
                    throw new NotSupportedException("Unknown NVIDIA family: " + family);
            }
        }

        private static NvidiaFamily GetNvidiaFamilyFromComputeCapability(decimal computeCapability)
        {
            decimal[] oldestToNewestComputeCapabilityPerFamily = new decimal[]
            {
                // Maxwell
                5.2M,
                5M,

                // Kepler
                3.5M,
                3.0M,

                // Fermi
                2.1M,
                2.0M,

                1.3M,
                1.2M,
                1.1M,
                1.0M
            };

            // Any value up to 5.2 must be listed, so 3.7 throws, while 6.1 passes and becomes
            // MaxwellGen2. Listed 1.x values pass but end as Unknown.
            if (computeCapability <= oldestToNewestComputeCapabilityPerFamily.Max() && !oldestToNewestComputeCapabilityPerFamily.Contains(computeCapability))
            {
                throw new ArgumentException("Invalid compute capability: " + computeCapability);
            }

            if (computeCapability >= 5.2M)
            {
                return NvidiaFamily.MaxwellGen2;
            }
            if (computeCapability == 5.0M)
            {
                return NvidiaFamily.MaxwellGen1;
            }
            if (computeCapability == 3.5M)
            {
                return NvidiaFamily.Kepler;
            }
            if (computeCapability == 3.0M)
            {
                return NvidiaFamily.Kepler;
            }
            if (computeCapability == 2.1M)
            {
                return NvidiaFamily.Fermi;
            }
            if (computeCapability == 2.0M)
            {
                return NvidiaFamily.Fermi;
            }
            return NvidiaFamily.Unknown;
        }
    }
}
