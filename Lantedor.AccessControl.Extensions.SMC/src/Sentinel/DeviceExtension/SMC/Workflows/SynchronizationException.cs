/*
 * Wraps a synchronization failure with its stage; the message names the stage and ToString appends
 * the inner message.
 */
using System;

namespace Lantedor.Sentinel.DeviceExtension.SMC.Workflows
{
    public class SynchronizationException : Exception
    {
        public SynchronizationStage Stage { get; }
        public SynchronizationException(SynchronizationStage stage, Exception ex)
            : base("Exception during synchronization at stage: " + stage, ex)
        {
            Stage = stage;
        }

        public override string ToString()
        {
            return base.ToString() + ": " + InnerException.Message;
        }
    }
}
