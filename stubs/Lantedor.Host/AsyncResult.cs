// Stand-in for the host platform's IAsyncResult of a result (Begin/End pattern).
using System;
using System.Threading;

namespace Lantedor
{
    public class AsyncResult<T> : IAsyncResult
    {
        private readonly AsyncCallback m_callback;
        private readonly ManualResetEvent m_done = new ManualResetEvent(false);
        private T m_result;
        private Exception m_exception;

        public AsyncResult(AsyncCallback callback, object state)
        {
            m_callback = callback;
            AsyncState = state;
        }

        public object AsyncState { get; }

        public WaitHandle AsyncWaitHandle => m_done;

        public bool CompletedSynchronously => false;

        public bool IsCompleted { get; private set; }

        /// <summary>The result; rethrows the failure the operation completed with.</summary>
        public T Result
        {
            get
            {
                m_done.WaitOne();
                if (m_exception != null)
                    throw new InvalidOperationException("The operation failed.", m_exception);
                return m_result;
            }
        }

        public void Complete(T result)
        {
            m_result = result;
            SetCompleted();
        }

        public void Complete(Exception exception)
        {
            m_exception = exception;
            SetCompleted();
        }

        private void SetCompleted()
        {
            IsCompleted = true;
            m_done.Set();
            m_callback?.Invoke(this);
        }

        public AsyncResult()
            : this(null, null)
        {
        }

        /// <summary>Waits for the end of the operation and throws the failure it completed with; gives its result.</summary>
        public T EndInvoke()
        {
            m_done.WaitOne();
            if (m_exception != null)
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(m_exception).Throw();
            return m_result;
        }
    }
}

namespace Lantedor
{
    /// <summary>An IAsyncResult of an operation with no result (completed with null).</summary>
    public class AsyncResult : AsyncResult<object>
    {
        public AsyncResult(AsyncCallback callback, object state)
            : base(callback, state)
        {
        }
    }
}
