// Stand-in for the host platform's logging library: base of a disposable object with its own logger.
using System;

namespace Lantedor.Diagnostics.Logging
{
    public abstract class Loggable : IDisposable
    {
        private ILogger m_logger;

        protected ILogger Logger => m_logger ?? (m_logger = GlobalLogManager.GetClassLogger(GetType()));

        public bool IsDisposed { get; private set; }

        public void Dispose()
        {
            if (IsDisposed)
                return;
            IsDisposed = true;
            OnDispose();
            GC.SuppressFinalize(this);
        }

        /// <summary>Frees what the object holds; called once, by the first Dispose.</summary>
        protected virtual void OnDispose()
        {
        }

        protected void ThrowIfDisposed(string objectName)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(objectName);
        }
    }
}
