using System;
using Lantedor.Sdk.Media.Extension.Contract;

namespace Lantedor.Sdk.Media.Extension
{
    /// <summary>
    /// Base interface of any media extension.
    /// </summary>
    public interface IMediaExtension : IDisposable
    {
        /// <summary>
        /// Gets or sets the friendly name associated to the extension.
        /// </summary>
        string FriendlyName { get; set; }

        /// <summary>
        /// Gets or sets the context of execution of the <see cref="IMediaExtension"/>.
        /// </summary>
        /// <remarks>
        /// Hosting context can be local (a media extension used on the client) or service (a media extension used by our remoting service).
        /// </remarks>
        IHostingContext HostingContext { get; set; }

        /// <summary>
        /// Called right after the extension constructor.
        /// As the constructor created via reflection does not take parameters, we need a post init. 
        /// </summary>
        void InitializeExtension();
    }
}
