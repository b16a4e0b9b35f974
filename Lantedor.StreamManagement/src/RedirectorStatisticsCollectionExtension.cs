/*
 * Totals the statistics of all redirectors held in a concurrent dictionary keyed by any object, by
 * summing one field across every entry.
 */
using Lantedor.Network;
using System.Collections.Concurrent;
using System.Linq;

namespace Lantedor.StreamManagement
{
    public static class RedirectorStatisticsCollectionExtension
    {
        public static BitRate GetReceptionBitRateSum(this ConcurrentDictionary<object, RedirectorStatistics> instance)
        {
            return instance.Select(kvp => kvp.Value.ReceptionBitRate).Sum();
        }

        /// <summary>
        /// An empty dictionary yields 0, and Enumerable.Sum over long throws OverflowException
        /// rather than wrapping.
        /// </summary>
        public static long GetPacketLostSum(this ConcurrentDictionary<object, RedirectorStatistics> instance)
        {
            return instance.Select(kvp => kvp.Value.TotalPacketLost).Sum();
        }

        public static long GetPacketReceivedSum(this ConcurrentDictionary<object, RedirectorStatistics> instance)
        {
            // Entries added or removed while the dictionary is enumerated may or may not be
            // counted.
            return instance.Select(kvp => kvp.Value.TotalPacketReceived).Sum();
        }
    }
}
