using System;

namespace Lantedor.Sentinel.DeviceExtension.SMC.Protocol
{
    /// <summary>
    /// How one request is sent: the connection pool (connection group) it goes through, its priority,
    /// its timeouts and how often it is retried.
    /// </summary>
    public sealed class RequestSettings
    {
        public RequestSettings(string poolName, int priority, Timeout timeout, int retryAttempts, TimeSpan dontRetryAfter,
            TimeSpan requestStreamTimeout, TimeSpan? connectionRecyclingTimeout, TimeSpan? customTimeout, TimeSpan? timeoutBeforeFailure,
            bool tryEvenIfDisposed = false)
        {
            TryEvenIfDisposed = tryEvenIfDisposed;
            PoolName = poolName;
            Priority = priority;
            Timeout = timeout;
            RetryAttempts = retryAttempts;
            DontRetryAfter = dontRetryAfter;
            RequestStreamTimeout = requestStreamTimeout;
            ConnectionRecyclingTimeout = connectionRecyclingTimeout;
            CustomTimeout = customTimeout;
            TimeoutBeforeFailure = timeoutBeforeFailure;
        }

        /// <summary>The named connection pools.</summary>
        public static class Pools
        {
            public static RequestSettings Default { get; } = new RequestSettings("Default", 1, TimeSpan.FromSeconds(30), 3,
                TimeSpan.FromSeconds(90), TimeSpan.FromSeconds(30), null, null, null);

            /// <summary>Requests that must not wait behind bulk traffic (door commands).</summary>
            public static RequestSettings LowLatency { get; } = new RequestSettings("LowLatency", 0, TimeSpan.FromSeconds(5), 1,
                TimeSpan.FromSeconds(15), TimeSpan.FromSeconds(10), null, null, null);
        }

        public static RequestSettings Default => Pools.Default;

        public static RequestSettings LowLatency => Pools.LowLatency;

        public string PoolName { get; }
        public int Priority { get; }
        public Timeout Timeout { get; }
        public int RetryAttempts { get; }

        /// <summary>No retry is started once this long has passed since the request was created.</summary>
        public TimeSpan DontRetryAfter { get; }

        public TimeSpan RequestStreamTimeout { get; }
        public TimeSpan? ConnectionRecyclingTimeout { get; }
        public TimeSpan? CustomTimeout { get; }
        public TimeSpan? TimeoutBeforeFailure { get; }

        /// <summary>The request is still sent once the communicator is being disposed (e.g. the hang-up of the event session).</summary>
        public bool TryEvenIfDisposed { get; }

        /// <summary>A copy with the given values changed. <paramref name="totalBudget"/> bounds the time spent on retries.</summary>
        public RequestSettings With(string poolName = null, int? priority = null, Timeout timeout = null, int? retryAttempts = null,
            TimeSpan? totalBudget = null, TimeSpan? requestStreamTimeout = null, TimeSpan? connectionRecyclingTimeout = null,
            Timeout customTimeout = null, TimeSpan? timeoutBeforeFailure = null)
            => new RequestSettings(
                poolName ?? PoolName,
                priority ?? Priority,
                customTimeout ?? timeout ?? Timeout,
                retryAttempts ?? RetryAttempts,
                totalBudget ?? DontRetryAfter,
                requestStreamTimeout ?? RequestStreamTimeout,
                connectionRecyclingTimeout ?? ConnectionRecyclingTimeout,
                (timeout ?? Timeout)?.UnitProcessingTime,
                timeoutBeforeFailure ?? TimeoutBeforeFailure);

        public override string ToString() => $"pool {PoolName}, priority {Priority}, {Timeout}, {RetryAttempts} retries";
    }
}
