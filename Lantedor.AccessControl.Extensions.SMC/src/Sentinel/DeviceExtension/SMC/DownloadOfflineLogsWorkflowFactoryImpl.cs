/*
 * Builds offline-log download workflows, each bound to the request sender of the connection the
 * supplied delegate returns at creation time, plus the shared logger and the caller's event
 * processor.
 */
using Lantedor.Diagnostics.Logging;
using Lantedor.Sentinel.DeviceExtension.SMC.Workflows;
using static Lantedor.Sentinel.DeviceExtension.SMC.Workflows.OfflineLogs;
using System;

namespace Lantedor.Sentinel.DeviceExtension.SMC
{
    class DownloadOfflineLogsWorkflowFactoryImpl : IDownloadOfflineLogsWorkflowFactory
    {
        private Func<IConnection> TryGetConnection { get; }
        private ILogger Logger { get; }

        /// <summary>
        /// TryGetConnection is called anew on each Create; with NotConnected, reading RequestSender
        /// throws NotConnectedException.
        /// </summary>
        public IDownloadOfflineLogsWorkflow Create(ISMCEventProcessor eventProcessor)
        {
            // RequestSender is read before the workflow constructor runs, so if reading it throws,
            // Create throws and no workflow is built.
            return new DownloadOfflineLogsWorkflow(TryGetConnection().RequestSender, Logger, eventProcessor);
        }
        public DownloadOfflineLogsWorkflowFactoryImpl(Func<IConnection> TryGetConnection, ILogger Logger)
        {
            this.TryGetConnection = TryGetConnection;
            this.Logger = Logger;
        }
    }
}
