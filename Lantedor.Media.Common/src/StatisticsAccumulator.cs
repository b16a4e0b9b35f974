using System;
using System.Diagnostics;
using System.Linq;
using System.Threading;

namespace Lantedor.Media.Common
{
    /// <summary>
    /// Utility class to perform basic statistics on a lot of doubles.
    /// </summary>
    public sealed class StatisticsAccumulator
    {
        /// <summary>
        /// Values to be computed.
        /// </summary>
        public readonly struct Statistics
        {
            /// <summary>
            /// 95 percentile value.
            /// </summary>
            public double P95 { get; }
            /// <summary>
            /// Average value.
            /// </summary>
            public double Average { get; }
            /// <summary>
            /// Maximum value.
            /// </summary>
            public double Max { get; }
            /// <summary>
            /// Minimum value.
            /// </summary>
            public double Min { get; }

            /// <summary>
            /// Creates a mint Stats from a source array
            /// </summary>
            /// <param name="data">Source data</param>
            public Statistics(double[] data)
            {
                // The 95th percentile is the sorted element at index min(n-1, ceil(n*0.95)). For
                // n=100 that is index 95, the 96th smallest value. For n=1 the index is clamped to
                // 0. An empty buffer makes First() throw InvalidOperationException.
                P95 = data.OrderBy(d => d).Skip(Math.Min(data.Length - 1, (int)Math.Ceiling(data.Length * 0.95))).First();
                Average = data.Average();
                Min = data.Min();
                Max = data.Max();
            }
        }

        /// <summary>
        /// Content of the accumulator.
        /// </summary>
        public readonly double[] RingBuffer;

        /// <summary>
        /// Where to write the next number in the array.
        /// </summary>
        private int m_cursor;

        /// <summary>
        /// Creates a new StatisticsAccumulator with a maximum size of 100.
        /// </summary>
        public StatisticsAccumulator() : this(100)
        { }

        /// <summary>
        /// Create a new StatisticsAccumulator with the specified size for the internal accumulator array.
        /// </summary>
        /// <param name="ringBufferLength">The maximum size of the inner accumulator array.</param>
        public StatisticsAccumulator(int ringBufferLength)
        {
            // The length is fixed here, and Add wraps over this many slots. A length of 0 makes
            // Add throw DivideByZeroException.
            RingBuffer = new double[ringBufferLength];
        }

        /// <summary>
        /// Add a value to the accumulator.
        /// If we have gone over the size of the inner array: dismiss previous values.
        /// </summary>
        /// <param name="metric"></param>
        public void Add(double metric)
        {
            // Thread safe access to accumulator cursor...
            var index = (int)((uint)Interlocked.Increment(ref m_cursor) % (uint)RingBuffer.Length);
            // The cursor is incremented before the modulo, so the first value lands in slot 1 and
            // slot 0 is written last in each lap. With length 100, the 101st value overwrites slot
            // 1.
            RingBuffer[index] = metric;
        }

        /// <summary>
        /// Get a representation of the statistics accumulated into this StatisticsAccumulator object
        /// </summary>
        /// <returns>new <see cref="Statistics"/> value for the moment this call is made.</returns>
        public Statistics GetStats()
        {
            // Before the first lap ends only slots 1 to the count added are written, and only those
            // are passed in (none added yet: the zeroed buffer). After that the live buffer is
            // passed in, not a copy: Add calls running at the same time can change values between
            // the sort, average, min and max passes.
            var count = (uint)Volatile.Read(ref m_cursor);
            return new Statistics(count > 0 && count < RingBuffer.Length ? RingBuffer.Skip(1).Take((int)count).ToArray() : RingBuffer);
        }
    }

    /// <summary>
    /// Timing helpers that feed StatisticsAccumulator in milliseconds.
    /// </summary>
    public static class StatisticsAccumulatorExtensions
    {
        /// <summary>
        /// Simple structure used to measure an action timing over a scope.
        /// </summary>
        public readonly struct Measurer : IDisposable
        {
            /// <summary>
            /// Target acumulator to populate in ms.
            /// </summary>
            private readonly StatisticsAccumulator m_acc;
            /// <summary>
            /// Local stopwatch for timing.
            /// </summary>
            private readonly Stopwatch m_sw;

            /// <summary>
            /// Construct a measure over a region.
            /// </summary>
            /// <param name="acc">Target accumulator</param>
            /// <param name="sw">Running stopwatch timing the region.</param>
            public Measurer(StatisticsAccumulator acc, Stopwatch sw)
            {
                m_acc = acc;
                m_sw = sw;
            }

            /// <summary>
            /// Close the measure
            /// </summary>
            public void Close()
            {
                Dispose();
            }

            /// <summary>
            /// Dispose the measure.
            /// </summary>
            public void Dispose()
            {
                // A default Measurer has a null stopwatch, so disposing it records nothing.
                if (m_sw != null)
                {
                    // Each call records the time elapsed since the stopwatch was started. The
                    // stopwatch is never stopped, so every call adds a new sample.
                    m_acc?.Add(m_sw.Elapsed.TotalMilliseconds);
                }
            }
        }

        /// <summary>
        /// Measures how long a scope takes to perform.
        /// </summary>
        /// <param name="acc">Statistics target. Can be null to disable the measurement.</param>
        /// <returns>A measurer to be disposed at the end of the action to be measured.</returns>
        public static Measurer? Measure(this StatisticsAccumulator acc)
        {
            // A null accumulator returns null, so no stopwatch is started. A using block over the
            // nullable result then does nothing on exit.
            return acc == null ? (Measurer?)null : new Measurer(acc, Stopwatch.StartNew());
        }

        /// <summary>
        /// Atomic get and restart a stopwatch (to avoid the restart gap).
        /// </summary>
        /// <param name="sw">Stopwatch being accessed.</param>
        /// <returns>The elapsed value from the stopwatch.</returns>
        public static TimeSpan GetAndRestart(this Stopwatch sw)
        {
            var elapsed = sw.Elapsed;
            // Elapsed is read before Restart, so the returned span covers everything up to the
            // restart.
            sw.Restart();
            return elapsed;
        }
    }
}
