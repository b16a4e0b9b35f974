namespace Lantedor.Sentinel.DeviceExtension.SMC.Workflows
{
    using System;
    using System.Threading.Tasks;

    /// <summary>
    /// Polls events from the history api
    /// </summary>
    public interface IEventPoller : IDisposable
    {
        /// <summary>
        /// Suspends any outstanding poll(s)
        /// </summary>
        Task SuspendAsync();

        /// <summary>
        /// Resumes normal poll(s)
        /// </summary>
        void Resume();

        /// <summary>
        /// Starts continuous event polling
        /// </summary>
        void StartPolling(ISMCEventProcessor eventProcessor);
    }
}
