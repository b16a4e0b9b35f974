// How one request to a unit is sent: the connection pool it goes through, its priority, its timeout and
// how often it is retried.
using System;

namespace Lantedor.Sentinel.DeviceExtension.Talrorix
{
    public sealed class RequestSettings
    {
        public RequestSettings(string poolName, int priority, TimeSpan timeout, int retryAttempts)
        {
            PoolName = poolName;
            Priority = priority;
            Timeout = timeout;
            RetryAttempts = retryAttempts;
        }

        /// <summary>The default pool, normal priority, 30 s timeout, no retry.</summary>
        public static RequestSettings Default { get; } = new RequestSettings("Default", 1, TimeSpan.FromSeconds(30), 0);

        public string PoolName { get; }
        public int Priority { get; }
        public TimeSpan Timeout { get; }
        public int RetryAttempts { get; }

        /// <summary>A copy with the given values changed.</summary>
        public RequestSettings With(string poolName = null, int? priority = null, TimeSpan? timeout = null, int? retryAttempts = null)
            => new RequestSettings(poolName ?? PoolName, priority ?? Priority, timeout ?? Timeout, retryAttempts ?? RetryAttempts);
    }
}
