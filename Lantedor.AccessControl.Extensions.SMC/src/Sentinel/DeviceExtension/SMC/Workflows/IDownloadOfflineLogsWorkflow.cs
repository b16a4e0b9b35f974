namespace Lantedor.Sentinel.DeviceExtension.SMC.Workflows
{
    using System.Threading.Tasks;

    /// <summary>
    /// Workflow to download offline events
    /// </summary>
    public interface IDownloadOfflineLogsWorkflow
    {
        /// <summary>
        /// Executes the workflow.
        /// </summary>
        Task RunAsync(System.Threading.CancellationToken cancellationToken);
    }
}
