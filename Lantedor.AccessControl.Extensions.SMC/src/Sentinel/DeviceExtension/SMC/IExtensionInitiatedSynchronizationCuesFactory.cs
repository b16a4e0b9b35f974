namespace Lantedor.Sentinel.DeviceExtension.SMC
{
    /// <summary>
    ///     Factory for <see cref="ExtensionInitiatedSynchronizationCues"/>.
    /// </summary>
    interface IExtensionInitiatedSynchronizationCuesFactory
    {
        /// <summary>
        /// Returns a new cues instance on every call.
        /// </summary>
        ExtensionInitiatedSynchronizationCues Create();
    }
}
