using System;
using System.Windows.Threading;
using Lantedor.Diagnostics.Logging;

namespace Lantedor.Sdk.Media.Extension.Engines
{
    /// <summary>
    /// Base of the engines that put a media extension behind one of the media player's engine interfaces:
    /// holds the extension and its session, hooks the extension's events on <see cref="InitializeEngine"/> and
    /// unhooks them when disposed.
    /// </summary>
    internal abstract class ExtensionEngineBase<TExtension> : IExtensionEngine, IDisposable
        where TExtension : class, IMediaExtension
    {
        private Dispatcher m_eventDispatcher;

        protected ExtensionEngineBase(TExtension extension, ExtensionSession session)
        {
            Guard.ArgumentNotNull(extension, nameof(extension));
            Extension = extension;
            Session = session;
            Logger = GlobalLogManager.CreateInstanceLogger(this);
        }

        /// <summary>The extension; null once the engine is disposed.</summary>
        protected TExtension Extension { get; private set; }

        /// <summary>The session the extension was created in.</summary>
        protected ExtensionSession Session { get; }

        protected IInstanceLogger Logger { get; }

        /// <summary>The dispatcher the engine's events are raised on: the one set, else the creating thread's.</summary>
        protected Dispatcher EventDispatcher => m_eventDispatcher ?? (m_eventDispatcher = Dispatcher.CurrentDispatcher);

        public bool IsDisposed { get; private set; }

        /// <summary>Hooks the extension's events.</summary>
        public virtual void AttachExtension()
        {
        }

        /// <summary>Unhooks the extension's events.</summary>
        public virtual void DetachExtension()
        {
        }

        public void SetEventDispatcher(Dispatcher dispatcher)
        {
            Guard.ArgumentNotNull(dispatcher, nameof(dispatcher));
            m_eventDispatcher = dispatcher;
        }

        /// <summary>Called once by the factory before the engine is handed out.</summary>
        public virtual void InitializeEngine()
        {
            AttachExtension();
        }

        /// <summary>Releases what the engine holds besides the extension.</summary>
        protected abstract void OnDispose();

        public void Dispose()
        {
            if (IsDisposed)
            {
                return;
            }

            IsDisposed = true;
            try
            {
                if (Extension != null)
                {
                    DetachExtension();
                }
                OnDispose();
            }
            finally
            {
                Extension = null;
                Logger.Dispose();
            }
        }
    }
}
