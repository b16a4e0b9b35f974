using System;
using System.Threading;
using Lantedor.Sdk.Media.Extension.Common;

namespace Lantedor.Sdk.Media.Extension.Common
{
    /// <summary>
    /// Hosts one service with a reader/writer gate: many readers together, or one writer holding
    /// m_writerLock.
    /// </summary>
    internal class ServiceContainer<TService> : IDisposable
        where TService : class, IMediaExtension
    {
        #region Members

        private readonly object m_accessLock = new object();
        private readonly object m_writerLock = new object();
        private bool m_isExclusivelyLocked;
        private int m_concurrentReadCount;
        private bool m_isDisposed;

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the hosting context.
        /// </summary>
        /// <value>
        /// The hosting context.
        /// </value>
        internal Lantedor.Sdk.Media.Extension.Contract.IHostingContext HostingContext { get; private set; }

        /// <summary>
        /// Gets or sets the service.
        /// </summary>
        /// <value>
        /// The service.
        /// </value>
        internal TService Service { get; private set; }
        #endregion

        #region Constructors

        internal ServiceContainer(TService service, Lantedor.Sdk.Media.Extension.Contract.IHostingContext hostingContext)
        {
            Service = service;
            HostingContext = hostingContext;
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
        /// <param name="disposing"></param>
        private void Dispose(bool disposing)
        {
            if (!m_isDisposed)
            {
                lock (m_accessLock)
                {
                    // Marked disposed under the access lock so it never interleaves with Hold or
                    // Free; counters are reset so no stale holds remain.
                    m_isDisposed = true;

                    if (disposing)
                    {
                        m_concurrentReadCount = 0;
                        m_isExclusivelyLocked = false;
                        HostingContext = null;
                        Service = null;
                    }
                }
            }
        }

        /// <summary>
        /// Free from an acquisition made with Hold.
        /// </summary>
        internal void Free(bool readOnly)
        {
            lock (m_accessLock)
            {
                if (readOnly)
                {
                    // The count is clamped at zero so an extra Free cannot make it negative; at
                    // zero, writers waiting in Hold for the readers to leave are woken.
                    m_concurrentReadCount--;
                    if (m_concurrentReadCount <= 0)
                    {
                        m_concurrentReadCount = 0;
                        Monitor.PulseAll(m_accessLock);
                    }
                }
                else
                {
                    // Writer release must come from the thread that called Hold, since
                    // Monitor.Exit requires the owning thread.
                    m_isExclusivelyLocked = false;
                    try
                    {
                        Monitor.PulseAll(m_writerLock);
                    }
                    finally
                    {
                        Monitor.Exit(m_writerLock);
                    }
                }
            }
        }
        
        internal IServiceAccess<TService> GetAccess(bool isReadOnly)
        {
            // Constructing the access object blocks until Hold succeeds; disposing it calls Free.
            return new SynchronizedAccess<TService>(Service, this, isReadOnly);
        }

        internal IServiceAccess<TService> GetFreeAccess()
        {
            // Unsynchronized access: it neither holds nor frees the gate.
            return new SharedAccess<TService>(Service);
        }

        /// <summary>
        ///     This method's purpose is to acquire synchronize access for the reader or the writer.
        /// </summary>
        /// <remarks>
        ///     readOnly = true is the reader case and readOnly = false is the writer case.
        ///     Case 1:
        /// 
        ///     Several readers are free to acquire a lock at the same time.
        /// 
        ///     Case 2:
        /// 
        ///     Only one writer is allowed to acquire a lock at one time.
        /// 
        ///     Case 3:
        /// 
        ///     No reader or writer should be allowed while the writer holds a lock.
        /// 
        ///     Case 4:
        /// 
        ///     Writer cannot acquire a lock when there is a reader holding a lock.
        /// 
        ///     Case 1 is straightforward as it's just incrementing the reference count.
        /// 
        ///     Cases 2 and 3, in the pseudo-code below, are handled by entering the lock.
        ///     At this point, only the writer holds the lock.
        /// 
        ///     In Case 4, the writer will wait until there are no reader and the lock's
        ///     state has changed. This is accomplished with the Monitor.Wait method.
        /// </remarks>
        internal void Hold(bool readOnly)
        {
            lock (m_accessLock)
            {
                // Case 4: a writer waits while readers hold access, until the last one's Free.
                while (!readOnly && !m_isExclusivelyLocked && m_concurrentReadCount > 0)
                {
                    Monitor.Wait(m_accessLock);
                }

                // Fast path under the access lock; any other state falls through to wait on
                // m_writerLock.
                if (!m_isExclusivelyLocked)
                {
                    if (readOnly)
                    {
                        // Reader case
                        m_concurrentReadCount++;
                        return;
                    }

                    if (m_concurrentReadCount == 0)
                    {
                        // Writer case
                        m_isExclusivelyLocked = true;
                        // The writer keeps m_writerLock until Free, which makes later Hold calls
                        // block at the Enter below.
                        Monitor.Enter(m_writerLock);
                        return;
                    }
                }
            }

            //"lockTaken" will become true if acquiring the lock does succeed.
            //"lockTaken" will remain false when an exception is thrown, if the thread was interupted or if any unexpected event occured.
            bool lockTaken = false;

            // Blocks while a writer holds the lock; once entered, it is released at once, so that
            // no writer taking it under the access lock waits on this thread, and the state is
            // checked again through recursion.
            Monitor.Enter(m_writerLock, ref lockTaken);

            //Verify the lock was taken which means that the readOnly demand has succeed.
            if (lockTaken == false)
            {
                return;
            }

            Monitor.Exit(m_writerLock);

            //Recursively&iteratively calling this method by its name is a way to evaluate the lock status again with new criteria.
            Hold(readOnly);
        }
        #endregion
    }
}
