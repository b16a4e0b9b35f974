using System;

namespace Lantedor.Sdk.Media.Extension.Common
{
    /// <summary>
    /// Access without synchronization; disposing it releases nothing.
    /// </summary>
    internal class SharedAccess<TService> : IServiceAccess<TService>
        where TService : class, IMediaExtension
    {
        #region Properties

        public TService Service { get; private set; }

        #endregion

        #region Constructors

        internal SharedAccess(TService service)
        {
            Service = service;
        }
        #endregion

        #region Methods

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }

        #endregion
    }

    /// <summary>
    ///     Provides synchronized access to a service.
    /// </summary>
    /// <typeparam name="TService">The type of the wrapped service.</typeparam>
    internal class SynchronizedAccess<TService> : IServiceAccess<TService>
        where TService : class, IMediaExtension
    {
        #region Members

        private readonly bool m_isReadOnly;
        private readonly ServiceContainer<TService> m_serviceContainer;
        private bool m_isDisposed;

        #endregion

        #region  Properties

        public TService Service { get; private set; }

        #endregion

        #region Constructors

        internal SynchronizedAccess(TService service, ServiceContainer<TService> serviceContainer, bool isReadOnly)
        {
            m_serviceContainer = serviceContainer;
            m_isReadOnly = isReadOnly;
            Service = service;

            // The constructor blocks until the container grants the requested access.
            serviceContainer.Hold(isReadOnly);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        /// <param name="disposing">Is disposing</param>
        private void Dispose(bool disposing)
        {
            if (!m_isDisposed)
            {
                if (disposing)
                {
                    // Free runs only once per access, even if Dispose is called repeatedly.
                    m_serviceContainer.Free(m_isReadOnly);
                }

                m_isDisposed = true;
            }
        }
        #endregion
    }
}
