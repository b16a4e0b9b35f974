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

        /// <summary>Sends the request and completes once it was answered or failed; a failure is traced, not thrown.</summary>
        public static async Task SendRequestIgnoringError(this IRequestSender sender, IRequest request)
        {
            try
            {
                await sender.SendRequestAndWaitAsync(request, CancellationToken.None).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                s_logger.Info?.Trace(ex, "Ignored the failure of {0}", request);
            }
        }

        /// <summary>Sends the request without waiting for it.</summary>
        public static void FireAndForgetRequest(this IRequestSender sender, IRequest request)
            => _ = sender.SendRequestIgnoringError(request);
    }
}
