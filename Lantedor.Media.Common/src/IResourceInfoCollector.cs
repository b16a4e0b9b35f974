using System;
using System.Threading.Tasks;

namespace Lantedor.Media.Common
{
    /// <summary>
    /// Provides an interface for a class that will collect
    /// resource information.
    /// </summary>
    public interface IResourceInfoCollector : IDisposable
    {
        /// <summary>
        /// Get the CPU usage.
        /// </summary>
        double CpuUsage { get; }

        /// <summary>
        /// Get the memory usage.
        /// </summary>
        double MemoryUsage { get; }

        /// <summary>
        /// Get the number of network bytes received.
        /// </summary>
        int NetworkReceived { get; }

        /// <summary>
        /// Get the number of network bytes sent.
        /// </summary>
        int NetworkSent { get; }

        /// <summary>
        /// Asynchronously get the CPU usage.
        /// </summary>
        Task<double> GetCpuUsageAsync();
    }
}
