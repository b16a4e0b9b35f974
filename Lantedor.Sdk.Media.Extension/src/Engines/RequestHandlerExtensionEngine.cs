/*
 * Lets a request-handler extension work against the platform. Initialize accepts only a
 * DirectoryProxyPlatformAdapter, builds an SDK Engine on its proxy and hands that engine to the
 * extension. A repeated Initialize disposes the earlier engine and logs a warning. Disposal
 * releases the session as well as the engine.
 */
using System;
using Lantedor.Media.Core.PlatformIntegration;
using Lantedor.Media.MediaExtensions;
using Lantedor.Sdk.Media.Extension.Video;

// ReSharper disable once CheckNamespace
namespace Lantedor.Sdk.Media.Extension.Engines
{
    class RequestHandlerExtensionEngine : ExtensionEngineBase<IRequestHandlerExtension>, IExtensionRequestEngine
    {
        private Engine m_engine;

        public RequestHandlerExtensionEngine(IRequestHandlerExtension extension, ExtensionSession session)
            : base(extension, session)
        {
        }

        protected override void OnDispose()
        {
            this.Session.Dispose();
            if (this.m_engine != null)
            {
                this.m_engine.Dispose();
            }
        }

        public void Initialize(IPlatformAdapter platformAdapter)
        {
            if (m_engine != null)
            {
                m_engine.Dispose();
                this.Logger.TraceWarning("Double initialization of a request handler extension engine");
            }

            var proxy = platformAdapter as DirectoryProxyPlatformAdapter;

            if (proxy == null)
            {
                // Any other adapter type throws ArgumentException naming its full type name. By
                // that point an earlier engine has already been disposed.
                throw new ArgumentException($"{nameof(platformAdapter)} of type {platformAdapter.GetType().FullName} is not supported in extension engines", nameof(platformAdapter));
            }
            m_engine = new Engine(proxy.Proxy, true);
            Extension.Initialize(m_engine);
        }
    }
}
