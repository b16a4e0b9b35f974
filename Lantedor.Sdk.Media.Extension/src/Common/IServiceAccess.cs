using Lantedor.Sdk.Media.Extension.Contract;
using System;

namespace Lantedor.Sdk.Media.Extension.Common
{
    /// <summary>
    /// Defines a class that can expose an extension.
    /// </summary>
    internal interface IServiceAccess<out TService> : IDisposable
        where TService : class, IMediaExtension
    {
        /// <summary>
        /// Gets the extension
        /// </summary>
        TService Service { get; }
    }
}
