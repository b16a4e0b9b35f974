using System;

namespace Lantedor.Sdk.Media.Extension.Contract
{
    /// <summary>
    /// The context given to the Media Extension so that it can complete its tasks.
    /// </summary>
    public interface IHostingContext
    {
        /// <summary>
        /// Gets the extension session id.
        /// </summary>
        string SessionId { get; }

        /// <summary>
        /// Gets the channel use to communicate with the host.
        /// </summary>
        IRequestChannel RequestChannel { get; }

        /// <summary>
        /// Report an unhandled exception to the host.
        /// </summary>
        /// <param name="exception">Exception to report.</param>
        void RaiseUnhandledException(Exception exception);

        /// <summary>
        /// Loads another extension of the same type as the one calling the Load method.
        /// This method needs to be called while loading the original extension otherwise it will throw
        /// an exception.
        /// </summary>
        TMediaExtension Load<TMediaExtension>()
            where TMediaExtension : class, IMediaExtension;

        /// <summary>
        /// Makes requests on unload on behalf of the extension.
        /// </summary>
        /// <param name="extension">Extension being unload.</param>
        /// <remarks>
        /// This method is required when you have extention that makes request that needs to send on be half
        /// of an extension that was dynamically loaded by another extension.
        /// </remarks>
        void Unload(IMediaExtension extension);
    }
}
