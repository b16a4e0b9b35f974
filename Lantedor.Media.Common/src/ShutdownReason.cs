/*
 * Reasons a companion I/O service gives for shutting down. No member has an explicit value, so
 * each takes its declaration position, and Unknown is 0 and the default.
 */
namespace Lantedor.Media.Common
{
    /// <summary>
    /// Enumeration of shutdown reasons by companion I/O services.
    /// </summary>
    public enum ShutdownReason
    {
        Unknown,
        ServiceDomainDisposed, 
        ServiceDomainDisposing,
        FatalDecodingFailure,
        HardwareDecodingDriverFailure,
        UnhandledException,
        ThreadFreeze,
        RenderingThreadFailure,
        DecryptionFailure,
        NotEnoughResources,
        ExternalComponent,
        VideoProcessingWork,
        VideoProcessingConfig,
        FatalRenderingFailure,
        FatalEncoderFailure,
        FatalDewarperFailure
    }
}
