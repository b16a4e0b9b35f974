using System;

namespace Lantedor.Sdk.Media.Extension.Video
{
    /// <summary>
    /// Defines a base interface to extend the RequestHandler capability.
    /// </summary>
    public interface IRequestHandlerExtension : IMediaExtension, IDisposable
    {
        /// <summary>
        /// Initializes the Request Handler Extension.
        /// </summary>
        void Initialize(IEngine engine);
    }
}
