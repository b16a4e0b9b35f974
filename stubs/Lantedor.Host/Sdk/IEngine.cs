// Stand-in for the platform SDK's engine interface: the SDK session an extension works through (Lantedor.Sdk.IEngine).
using System;

namespace Lantedor.Sdk
{
    public interface IEngine : IDisposable
    {
        /// <summary>The directory connection this engine works over.</summary>
        object Proxy { get; }

        bool IsDisposed { get; }
    }
}
