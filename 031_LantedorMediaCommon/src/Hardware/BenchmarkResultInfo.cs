using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Lantedor.Media.Common.Hardware
{
    /// <summary>
    /// Benchmark entry result information
    /// </summary>
    [DataContract]
    public class BenchmarkResultInfo : IEquatable<BenchmarkResultInfo>
    {
        /// <summary>
        /// Gets the max frame rates at 1080p for every card, identified by device path
        /// </summary>
        [DataMember]
        public Dictionary<string, int> MaxFrameRatesAt1080PPerCard { get; private set; }

        /// <summary>
        /// Gets a value indicating the benchmark failure
        /// </summary>
        [DataMember]
        public bool RenderFail { get; private set; }

        /// <summary>
        /// Creates a new instance of <see cref="BenchmarkResultInfo"/>
        /// </summary>
        /// <param name="maxFrameRatesAt1080PPerCard">The result of the benchmark</param>
        /// <param name="renderFail">Did the render fail</param>
        public BenchmarkResultInfo(Dictionary<string, int> maxFrameRatesAt1080PPerCard, bool renderFail = false)
        {
            Guard.ArgumentNotNull(maxFrameRatesAt1080PPerCard, nameof(maxFrameRatesAt1080PPerCard));
            // The caller's dictionary is stored as given, so later changes to it show through this
            // object.
            MaxFrameRatesAt1080PPerCard = maxFrameRatesAt1080PPerCard;
            RenderFail = renderFail;
        }

        /// <inheritdoc />
        public bool Equals(BenchmarkResultInfo other)
        {
            // Two results are equal only if their dictionaries have the same count.
            if (other != null && other.MaxFrameRatesAt1080PPerCard.Count == MaxFrameRatesAt1080PPerCard.Count)
            {
                // Keys are compared pairwise in enumeration order. Frame rates and RenderFail take
                // no part in equality.
                return other.MaxFrameRatesAt1080PPerCard.Zip(MaxFrameRatesAt1080PPerCard, Tuple.Create).All(value => value.Item1.Key == value.Item2.Key);
            }

            return false;
        }

        /// <inheritdoc />
        public override bool Equals(object obj)
        {
            return ReferenceEquals(this, obj) || Equals(obj as BenchmarkResultInfo);
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            // This is the dictionary's own hash, based on its reference and not its content.
            return MaxFrameRatesAt1080PPerCard.GetHashCode();
        }
    }
}
