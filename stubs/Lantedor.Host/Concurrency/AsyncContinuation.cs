// Stand-in for the platform's call-flow step that waits for an asynchronous call's callback (Lantedor.Concurrency.AsyncContinuation).
using System;

namespace Lantedor.Concurrency
{
    public class AsyncContinuation : IContinuation
    {
        public AsyncContinuation() => Callback = result => CallbackValue = result;

        /// <summary>The callback to hand to the asynchronous call.</summary>
        public AsyncCallback Callback { get; }

        /// <summary>The result the callback received; null until it is called.</summary>
        public IAsyncResult CallbackValue { get; private set; }

        public bool IsCompleted => CallbackValue != null;
    }
}
