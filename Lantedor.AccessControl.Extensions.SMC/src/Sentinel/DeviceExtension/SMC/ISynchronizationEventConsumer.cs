using System;
using Lantedor.Sentinel.DeviceExtension.SMC.Workflows;

namespace Lantedor.Sentinel.DeviceExtension.SMC
{
    /// <summary>
    /// A sync event consumer interface
    /// </summary>
    interface ISynchronizationEventConsumer
    {
        /// <summary>
        /// Performs any actions needed to process the synchronization failure
        /// </summary>
        /// <param name="ex">The event that was thrown by the workflow</param>
        void ProcessSynchronizationFailed(Exception ex);

        /// <summary>
        /// Performs any actions needed to process a synchronization success
        /// </summary>
        /// <param name="successResult">The event returned by the workflow</param>
        void ProcessSynchronizationSuccess(SuccessfulSynchronizationResult successResult);

        /// <summary>
        /// Performs any actions needed when a synchronization stage is completed
        /// </summary>
        /// <param name="stage"></param>
        void ProcessStage(SynchronizationStage stage);
    }
}
