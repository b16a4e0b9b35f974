namespace Lantedor.Sentinel.DeviceExtension.SMC.Communication
{
    using System;
    using System.Threading;
    using System.Threading.Tasks;

    using Lantedor.Diagnostics.Logging;
    using Lantedor.Sentinel.DeviceExtension.SMC.Protocol;

    /// <summary>
    ///     Sending without caring for the outcome: the unit's refusal or a network failure is only traced.
    /// </summary>
    public static class RequestSenderExtensions
    {
        private static readonly ILogger s_logger = GlobalLogManager.GetClassLogger(typeof(RequestSenderExtensions));

        /// <summary>Sends the request; true once it was answered, false when it failed (the failure is traced, not thrown).</summary>
        public static async Task<bool> SendRequestIgnoringError(this IRequestSender sender, IRequest request)
        {
            try
            {
                await sender.SendRequestAndWaitAsync(request, CancellationToken.None).ConfigureAwait(false);
                return true;
            }
            catch (Exception ex)
            {
                s_logger.Info?.Trace(ex, "Ignored the failure of {0}", request);
                return false;
            }
        }

        /// <summary>Sends the request without waiting for it.</summary>
        public static void FireAndForgetRequest(this IRequestSender sender, IRequest request)
            => _ = sender.SendRequestIgnoringError(request);
    }
}
