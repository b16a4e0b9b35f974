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
            // Two results are equal only if their dictionaries have the same count and RenderFail matches.
            if (other != null && other.RenderFail == RenderFail && other.MaxFrameRatesAt1080PPerCard.Count == MaxFrameRatesAt1080PPerCard.Count)
            {
                // Every card must be present in the other result with the same frame rate, regardless of order.
                return MaxFrameRatesAt1080PPerCard.All(pair => other.MaxFrameRatesAt1080PPerCard.TryGetValue(pair.Key, out var rate) && rate == pair.Value);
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
            // This hash is based on the content, independent of enumeration order.
            unchecked
            {
                int hash = (MaxFrameRatesAt1080PPerCard.Count * 397) ^ (RenderFail ? 1 : 0);
                foreach (var rate in MaxFrameRatesAt1080PPerCard.Values)
                {
                    hash += rate * 31;
                }

                return hash;
            }
        }
    }
}
