// Stand-in for the host platform's definitions of its performance counter categories.
using System;
using System.Collections.Concurrent;
using Lantedor.Diagnostics.Performance;

namespace Lantedor.Sentinel.Common.Config.Define
{
    public static class PerformanceCounters
    {
        private static readonly ConcurrentDictionary<Type, bool> s_created = new ConcurrentDictionary<Type, bool>();

        /// <summary>Creates the category that <paramref name="category"/> (a nested class below) defines.</summary>
        public static void CreateCounter(Type category) => s_created[category] = true;

        public static void RecreateCounterIfNeeded(Type category) => s_created.TryAdd(category, true);

        public static bool IsCreated(Type category) => s_created.ContainsKey(category);

        public static class MediaRouter
        {
            private const string Category = "Lantedor Media Router";
            public static readonly PerformanceCounterDefinition DescribeRequests = new PerformanceCounterDefinition(Category, nameof(DescribeRequests));
            public static readonly PerformanceCounterDefinition DescribeRequestErrors = new PerformanceCounterDefinition(Category, nameof(DescribeRequestErrors));
            public static readonly PerformanceCounterDefinition AverageDescribeTime = new PerformanceCounterDefinition(Category, nameof(AverageDescribeTime));
            public static readonly PerformanceCounterDefinition DescribeRequestRate = new PerformanceCounterDefinition(Category, nameof(DescribeRequestRate));
            public static readonly PerformanceCounterDefinition GetParameterRequests = new PerformanceCounterDefinition(Category, nameof(GetParameterRequests));
            public static readonly PerformanceCounterDefinition GetParameterRequestErrors = new PerformanceCounterDefinition(Category, nameof(GetParameterRequestErrors));
            public static readonly PerformanceCounterDefinition AverageGetParameterTime = new PerformanceCounterDefinition(Category, nameof(AverageGetParameterTime));
            public static readonly PerformanceCounterDefinition GetParameterRequestRate = new PerformanceCounterDefinition(Category, nameof(GetParameterRequestRate));
            public static readonly PerformanceCounterDefinition SetupRequests = new PerformanceCounterDefinition(Category, nameof(SetupRequests));
            public static readonly PerformanceCounterDefinition SetupRequestErrors = new PerformanceCounterDefinition(Category, nameof(SetupRequestErrors));
            public static readonly PerformanceCounterDefinition AverageSetupTime = new PerformanceCounterDefinition(Category, nameof(AverageSetupTime));
            public static readonly PerformanceCounterDefinition SetupRequestRate = new PerformanceCounterDefinition(Category, nameof(SetupRequestRate));
            public static readonly PerformanceCounterDefinition AnnounceRequests = new PerformanceCounterDefinition(Category, nameof(AnnounceRequests));
            public static readonly PerformanceCounterDefinition AnnounceRequestErrors = new PerformanceCounterDefinition(Category, nameof(AnnounceRequestErrors));
            public static readonly PerformanceCounterDefinition AverageAnnounceTime = new PerformanceCounterDefinition(Category, nameof(AverageAnnounceTime));
            public static readonly PerformanceCounterDefinition AnnounceRequestRate = new PerformanceCounterDefinition(Category, nameof(AnnounceRequestRate));
            public static readonly PerformanceCounterDefinition GlobalRequestRate = new PerformanceCounterDefinition(Category, nameof(GlobalRequestRate));
            public static readonly PerformanceCounterDefinition GlobalRefusedRequestRate = new PerformanceCounterDefinition(Category, nameof(GlobalRefusedRequestRate));
            public static readonly PerformanceCounterDefinition GlobalRequestCount = new PerformanceCounterDefinition(Category, nameof(GlobalRequestCount));
            public static readonly PerformanceCounterDefinition GlobalRefusedRequestCount = new PerformanceCounterDefinition(Category, nameof(GlobalRefusedRequestCount));
        }

        public static class Redirectors
        {
            private const string Category = "Lantedor Redirectors";
            public static readonly PerformanceCounterDefinition DescribeRequests = new PerformanceCounterDefinition(Category, nameof(DescribeRequests));
            public static readonly PerformanceCounterDefinition AverageDescribeTime = new PerformanceCounterDefinition(Category, nameof(AverageDescribeTime));
            public static readonly PerformanceCounterDefinition SetupRequests = new PerformanceCounterDefinition(Category, nameof(SetupRequests));
            public static readonly PerformanceCounterDefinition AverageSetupTime = new PerformanceCounterDefinition(Category, nameof(AverageSetupTime));
            public static readonly PerformanceCounterDefinition RtpPacketLost = new PerformanceCounterDefinition(Category, nameof(RtpPacketLost));
            public static readonly PerformanceCounterDefinition RtpPacketreceived = new PerformanceCounterDefinition(Category, nameof(RtpPacketreceived));
            public static readonly PerformanceCounterDefinition BitRateSent = new PerformanceCounterDefinition(Category, nameof(BitRateSent));
            public static readonly PerformanceCounterDefinition BitRateReceived = new PerformanceCounterDefinition(Category, nameof(BitRateReceived));
            public static readonly PerformanceCounterDefinition BitRateSentLive = new PerformanceCounterDefinition(Category, nameof(BitRateSentLive));
            public static readonly PerformanceCounterDefinition BitRateSentPlayback = new PerformanceCounterDefinition(Category, nameof(BitRateSentPlayback));
        }
    }
}
