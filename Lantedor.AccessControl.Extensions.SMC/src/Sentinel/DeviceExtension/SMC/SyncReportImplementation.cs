/*
 * Receives synchronization outcomes and passes them on. Failures go to the error supervisor.
 * Successes publish the new guards state through GuardsUpdated and enqueue the resulting events as
 * one batch on the event target. Each stage is passed to the failure-injection hook and then
 * logged.
 */
using Lantedor.AccessControl.Extensions.Talrorix;
using Lantedor.Diagnostics.Logging;
using Lantedor.Sentinel.Common.Interfaces.DeviceExtension;
using Lantedor.Sentinel.DeviceExtension.SMC.Workflows;
using System;

namespace Lantedor.Sentinel.DeviceExtension.SMC
{
    class SyncReportImplementation : ISynchronizationEventConsumer
    {
        private IOutPortOfExtensionEvents EventTarget { get; }

        private ILogger Logger { get; }

        /// <summary>
        /// Starting with an empty handler means the event can be raised even when nothing has
        /// subscribed.
        /// </summary>
        public event Action<GuardsState> GuardsUpdated = d => { };

        public SyncReportImplementation(IOutPortOfExtensionEvents eventTarget, ILogger Logger, IErrorSupervisor ErrorSupervisor)
        {
            this.EventTarget = eventTarget;
            this.Logger = Logger;
            this.ErrorSupervisor = ErrorSupervisor;
        }

        public SyntheticCrashProgressReport SyntheticSyncFailureInjection { get; } = new SyntheticCrashProgressReport(); 

        private IErrorSupervisor ErrorSupervisor { get; }

        public void ProcessSynchronizationFailed(Exception ex)
        {
            ErrorSupervisor.ProcessSynchronizationFailed(ex);
        }

        public void ProcessSynchronizationSuccess(SuccessfulSynchronizationResult successResult)
        {
            // GuardsUpdated subscribers run before the batch is enqueued.
            GuardsUpdated?.Invoke(successResult.NewGuardsState);

            // Each batch gets a new Id and the current UTC time, allows online processing and
            // carries successResult.Events unchanged.
            EventTarget.Enqueue(new ExtensionEvent.Batch(false) { Id = Guid.NewGuid(), AllowOnlineProcessing = true, TimestampUtc = DateTime.UtcNow, Messages = successResult.Events });
        }        
        
        public void ProcessStage(SynchronizationStage stage)
        {
            // The injection hook sees each stage before it is logged.
            SyntheticSyncFailureInjection?.ProcessProgressReport(stage);
            Logger.Info?.Trace("Synchronization: stage {0}", stage);
        }
    }
}
