using System;
using System.Threading;

namespace Lantedor.AccessControl.Extensions.HID.VertX.Interop
{
    /// <summary>
    ///     Tracks a message dispatched to the controller and the response it receives.
    /// </summary>
    public class VertXAsyncResult : IAsyncResult, IDisposable
    {
        private bool m_disposed;
        /// <summary>
        /// Manual reset, so once set it stays signaled and releases every waiter, whether already
        /// waiting or arriving later.
        /// </summary>
        private ManualResetEvent m_event;
        private static readonly ManualResetEvent s_completedEvent = new ManualResetEvent(true);

        /// <summary>
        ///     Constructor.
        /// </summary>
        /// <returns>A <see cref="VertXAsyncResult" /> to store the operation result.</returns>
        public VertXAsyncResult(int cookie, string message, int expectedResponse, TimeSpan timeout,
            bool disconnectOnTimeout)
        {
            Cookie = cookie;
            Message = message;
            ExpectedResponse = expectedResponse;
            Timeout = timeout;
            DisconnectOnTimeout = disconnectOnTimeout;
            // Starts unsignaled, so the operation counts as pending until the event is set or the
            // object is disposed.
            m_event = new ManualResetEvent(false);
        }

        /// <summary>
        ///     Destructor.
        /// </summary>
        ~VertXAsyncResult()
        {
            // The finalizer passes false, so the event is left alone; only an explicit Dispose
            // signals and releases it.
            Dispose(false);
        }

        #region Implementation of IAsyncResult

        /// <summary>
        ///     Gets a user-defined object that qualifies or contains information about an asynchronous operation.
        /// </summary>
        /// <returns>
        ///     A user-defined object that qualifies or contains information about an asynchronous operation.
        /// </returns>
        public object AsyncState
        {
            // No state object is carried; callers read the properties of this class instead.
            get { return null; }
        }

        /// <summary>
        ///     Gets a <see cref="T:System.Threading.WaitHandle" /> that is used to wait for an asynchronous operation to
        ///     complete.
        /// </summary>
        /// <returns>
        ///     A <see cref="T:System.Threading.WaitHandle" /> that is used to wait for an asynchronous operation to
        ///     complete.
        /// </returns>
        public WaitHandle AsyncWaitHandle
        {
            get { return m_event ?? s_completedEvent; }
        }

        /// <summary>
        ///     Gets a value that indicates whether the asynchronous operation completed synchronously.
        /// </summary>
        /// <returns>
        ///     true if the asynchronous operation completed synchronously; otherwise, false.
        /// </returns>
        public bool CompletedSynchronously
        {
            // Completion is only ever signaled from another thread through the wait handle.
            get { return false; }
        }

        /// <summary>
        ///     Gets whether the expected response should be checked.
        /// </summary>
        /// <returns>Indicates whether a response is expected</returns>
        public bool ResponseExpected
        {
            // Zero or negative codes mean no response is awaited.
            get { return ExpectedResponse > 0; }
        }

        /// <summary>
        ///     Addition to IAsyncResult to specify if the message is the last one being sent.
        /// </summary>
        public bool LastMessage
        {
            // -9990 is a marker, not a response code. Being negative, it also makes
            // ResponseExpected false.
            get { return ExpectedResponse == -9990; }
        }

        /// <summary>
        ///     Gets a value that indicates whether the asynchronous operation has completed.
        /// </summary>
        /// <returns>
        ///     true if the operation is complete; otherwise, false.
        /// </returns>
        public bool IsCompleted
        {
            get
            {
                // Copied to a local so a Dispose that clears the field between the null test and
                // WaitOne cannot cause a null reference. A null handle means disposed, which
                // counts as completed, and WaitOne(0) polls without blocking.
                var waitHandle = m_event;
                return waitHandle == null || waitHandle.WaitOne(0);
            }
        }

        #endregion

        #region Implementation of IDisposable

        ///<summary>
        /// Performs application-defined tasks associated with freeing,
        /// releasing, or resetting unmanaged resources.
        ///</summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion

        /// <summary>
        ///     Gets or sets the last response to be received as result of a query.
        /// </summary>
        public string Response { get; set; }

        /// <summary>
        ///     Gets or sets the result of the operation asked.
        /// </summary>
        public int Result { get; set; }

        /// <summary>
        ///     Gets the cookie value.
        /// </summary>
        public int Cookie { get; private set; }

        /// <summary>
        ///     Gets the time to wait for the message before timing out.
        /// </summary>
        public TimeSpan Timeout { get; private set; }

        /// <summary>
        ///     Gets whether to disconnect the extension or not when the is a command timeout.
        /// </summary>
        public bool DisconnectOnTimeout { get; private set; }

        /// <summary>
        ///     Gets the expected response code or the end of list code if is not expected.
        /// </summary>
        public int ExpectedResponse { get; private set; }

        /// <summary>
        ///     Gets the message that has to be dispatched to the controller.
        /// </summary>
        public string Message { get; private set; }

        /// <summary>
        ///     Releases unmanaged resources and performs other cleanup operations before the
        ///     <see cref="VertXAsyncResult" /> is reclaimed by garbage collection.
        /// </summary>
        protected void Dispose(bool disposing)
        {
            if (!m_disposed)
                if (disposing)
                    try
                    {
                        if (m_event != null)
                        {
                            // Set and left open so any thread holding the handle wakes instead
                            // of waiting forever. Cleanup errors are swallowed.
                            m_event.Set();
                            m_event = null;
                        }
                    }
                    catch (Exception)
                    {
                    }
            // Set on both paths, so a repeated Dispose does nothing.
            m_disposed = true;
        }
    }
}
