using System;
using System.Collections.Generic;

namespace Lantedor.Sdk.Media.Extension.Contract
{
    /// <summary>
    /// Contract between Lantedor media and local media extension.
    /// It defines the nested extension that will handle the communication.
    /// </summary>
    public interface IExtensionContract : IDisposable
    {
        /// <summary>
        /// Determines whether the source is a specific URI.
        /// </summary>
        /// <param name="source">Source to test.</param>
        /// <returns>True if this is a specific URI.</returns>
        bool IsSpecificUri(Uri source);

        /// <summary>
        /// Gets the URI scheme of the extension.
        /// </summary>
        string Scheme { get; }

        /// <summary>
        /// The list of extension mapping.
        /// </summary>
        IEnumerable<ExtensionMapping> ExtensionMappings { get; }

        /// <summary>
        /// Gets whether the extension requires a dispatcher thread.
        /// </summary>
        bool IsDispatcherThreadRequired { get; }
    }
}
