// Stand-in for the platform SDK's engine: an SDK session over a directory connection (no directory here: it holds the connection it is given) (Lantedor.Sdk.Engine).
using System;

namespace Lantedor.Sdk
{
    public class Engine : IEngine
    {
        /// <param name="proxy">The directory connection to work over.</param>
        /// <param name="isSharedProxy">True when the connection belongs to the caller and outlives this engine.</param>
        public Engine(object proxy, bool isSharedProxy)
        {
            Proxy = proxy ?? throw new ArgumentNullException(nameof(proxy));
            IsSharedProxy = isSharedProxy;
        }

        public object Proxy { get; private set; }

        public bool IsSharedProxy { get; }

        public bool IsDisposed { get; private set; }

        public void Dispose()
        {
            if (IsDisposed)
                return;
            IsDisposed = true;
            if (!IsSharedProxy)
                (Proxy as IDisposable)?.Dispose();
            Proxy = null;
        }
    }
}
