/*
 * Reports CPU, memory and network usage, taking them from process-wide watchers. The constructor
 * subscribes to CPU events, and to network events only when network information is available, then
 * calls StartUsing on the CPU watcher. Dispose reverses these steps and calls StopUsing, so every
 * instance must be disposed to balance its StartUsing. CPU and network values are cached from the
 * latest event, while memory is read on each access.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Lantedor.Concurrency.Tasks;
using Lantedor.Diagnostics.Net;
using Lantedor.Diagnostics.Performance;

namespace Lantedor.Media.Common
{
    /// <summary>
    /// Collects resource usages.
    /// </summary>
    public class ResourceInfoCollector : IResourceInfoCollector
    {
        private readonly AsyncManualResetEvent m_cpuUsageChangedSignalEvent = new AsyncManualResetEvent(initialState: false);
        private readonly MemoryCompute m_memoryCompute;

        /// <inheritdoc />
        public int NetworkSent { get; private set; }

        /// <inheritdoc />
        public int NetworkReceived { get; private set; }

        /// <inheritdoc />
        public double CpuUsage { get; private set; }

        /// <inheritdoc />
        public double MemoryUsage => m_memoryCompute.MemoryCheck().Last().Usage / 100.0;

        public ResourceInfoCollector()
        {
            CpuWatcher.Instance.CpuUsageCheck += OnCpuUsageCheck;
            m_memoryCompute = new MemoryCompute();
            if (NetworkWatcher.Instance.IsNetworkInformationAvailable)
            {
                NetworkWatcher.Instance.NetworkUsageCheck += OnNetworkUsageCheck;
            }

            CpuWatcher.Instance.StartUsing();
        }

        /// <inheritdoc />
        public void Dispose()
        {
            CpuWatcher.Instance.CpuUsageCheck -= OnCpuUsageCheck;
            m_memoryCompute.Dispose();
            if (NetworkWatcher.Instance.IsNetworkInformationAvailable)
            {
                NetworkWatcher.Instance.NetworkUsageCheck -= OnNetworkUsageCheck;
            }

            CpuWatcher.Instance.StopUsing();
            m_cpuUsageChangedSignalEvent.Dispose();
        }

        /// <inheritdoc />
        public async Task<double> GetCpuUsageAsync()
        {
            // Resetting before waiting makes the call wait for the next Set from a CPU event
            // instead of returning at once on an earlier signal.
            m_cpuUsageChangedSignalEvent.Reset();

            await m_cpuUsageChangedSignalEvent.WaitAsync();

            return CpuUsage;
        }

        private void OnNetworkUsageCheck(object sender, NetworkWatcherEventArgs e)
        {
            NetworkReceived = e.Received;
            NetworkSent = e.Sent;
        }

        private void OnCpuUsageCheck(object sender, CpuUsageEventArgs e)
        {
            // The usage is stored as a fraction, so 45 becomes 0.45. Setting the event after the
            // assignment lets waiting callers read the new value.
            CpuUsage = e.Usage / 100.0;
            m_cpuUsageChangedSignalEvent.Set();
        }
    }
}
