using System;
using Lantedor.Sdk.Media.Extension.Common;

namespace Lantedor.Sdk.Media.Extension.Contract
{
    /// <summary>
    /// Maps a service id to the client class and media extension type, plus where the extension may
    /// be hosted.
    /// </summary>
    public class ExtensionMapping
    {
        /// <summary>
        /// Type of the client implementation class.
        /// </summary>
        public Type ClientImplementation { get; set; }

        /// <summary>
        /// Indicates if the server, the client or otherwise can use the extension.
        /// </summary>
        public HostingCapabilities HostingCapability { get; set; }

        /// <summary>
        /// The MediaExtensionType used.
        /// </summary>
        public Type MediaExtensionType { get; set; }

        /// <summary>
        /// The service ID.
        /// </summary>
        public string ServiceId { get; set; }
    }
}
