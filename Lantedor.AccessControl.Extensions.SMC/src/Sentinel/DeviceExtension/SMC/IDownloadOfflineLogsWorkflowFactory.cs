namespace Lantedor.Sentinel.DeviceExtension.SMC
{
    using Lantedor.Sentinel.DeviceExtension.SMC.Communication;
    using Lantedor.Sentinel.DeviceExtension.SMC.Workflows;

    /// <summary>
    ///     Knows how to construct an event downloader workflow, for a given downloader and sync connection, associated with a specific device, and what to do with the incoming messages
    /// </summary>
    interface IDownloadOfflineLogsWorkflowFactory
    {
        /// <summary>
        ///     Creates a downloader workflow, for a given downloader and sync connection, associated with a specific device, and what to do with the incoming messages
        /// </summary>
        /// <param name="eventProcessor">proxy of the sender.</param>
        /// <returns><see cref="IDownloadOfflineLogsWorkflow" />.</returns>
        IDownloadOfflineLogsWorkflow Create(ISMCEventProcessor eventProcessor);
    }
}
