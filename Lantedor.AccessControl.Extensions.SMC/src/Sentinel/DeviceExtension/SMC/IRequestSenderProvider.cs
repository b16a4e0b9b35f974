namespace Lantedor.Sentinel.DeviceExtension.SMC
{
    using Lantedor.Sentinel.DeviceExtension.SMC.Communication;

    /// <summary>
    ///     Allows access to an <see cref="ICommunicator"/> instance.
    /// </summary>
    interface IRequestSenderProvider
    {
        /// <summary>
        ///     Gets the <see cref="ICommunicator"/> instance.
        /// </summary>
        IRequestSender RequestSender { get; }
    }
}
