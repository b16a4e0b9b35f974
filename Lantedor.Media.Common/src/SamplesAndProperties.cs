using Lantedor.Diagnostics.Logging;
using Lantedor.Concurrency.Tasks;
using Lantedor.Threading;
using Lantedor.Threading.Tasks;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Linq;
using Lantedor.Diagnostics.Timing;

namespace Lantedor.Media.Common
{
    /// <summary>
    /// Base class used with Batcher to aggregate items within a time interval.
    /// Items are processed after a specified delay.
    /// </summary>
    /// <typeparam name="T">The type of the item to batch in this container</typeparam>
    public abstract class Batcher<T> : Loggable
    {
        private readonly CancellationTokenSource m_disposeTokenSource = new CancellationTokenSource();

        private readonly AsyncQueue<T> m_operations = new AsyncQueue<T>();

        private DateTime m_lastProcessing;

        private readonly TimeSpan m_minimumUpdateInterval;

        private Task m_batch;

        private bool m_flushOnDispose;

        /// <summary>
        /// Initializes a new instance of the <see cref="Batcher{T}"/> class.
        /// </summary>
        /// <param name="minimumUpdateInterval">Will batch recently updated buffer states together if the interval is small enough.</param>
        /// <exception cref="System.ArgumentException">Throws when the minimum update interval is negative</exception>
        protected Batcher(TimeSpan minimumUpdateInterval)
        {
            // Zero is allowed and means batches are never delayed. Only a negative interval is
            // rejected.
            if (minimumUpdateInterval < TimeSpan.Zero)
            {
                throw new ArgumentException("minimumUpdateInterval should be positive.");
            }

            m_operations.Invoker = ActionInvoker.Inline;
            // The queue is asked to dispose items it ignores only when T is disposable. This is
            // decided once per closed generic type.
            m_operations.DisposeIgnoredItems = typeof(IDisposable).IsAssignableFrom(typeof(T));

            m_minimumUpdateInterval = minimumUpdateInterval;
            // Processing starts inside the constructor, so the interval and queue settings must be
            // assigned before this line.
            m_batch = StartBatchProcessing(m_disposeTokenSource.Token);
        }

        /// <inheritdoc />
        protected override void OnDispose()
        {
            // Cancel first so a pending delay or dequeue wakes up. Waiting on the loop before
            // cancelling could block forever on an empty queue.
            m_disposeTokenSource.Cancel();

            try
            {
                // Cancelling the loop ends it with OperationCanceledException, which is expected
                // here and swallowed.
                m_batch.WaitOrRethrow();
            }
            catch (OperationCanceledException) { }

            // The flush runs only after the loop has stopped, so OnBatchCompleted is never entered
            // twice at once. Without the flag, queued items are dropped with the queue.
            if (m_flushOnDispose)
            {
                var operations = new List<T>();

                while (m_operations.TryDequeue(out T element))
                {
                    operations.Add(element);
                }

                // An empty queue produces no call, matching the loop, which never delivers an
                // empty batch.
                if (operations.Any())
                {
                    OnBatchCompleted(operations);
                }
            }

            m_operations.Dispose();
            base.OnDispose();
        }

        /// <summary>
        /// Called when the batch of items to aggregate is complete.
        /// This is where you do something with the aggregated items.
        /// </summary>
        /// <param name="batch">The list of aggregated items</param>
        protected abstract void OnBatchCompleted(List<T> batch);

        /// <summary>
        /// Adds an item to the batch entry queue
        /// </summary>
        /// <param name="item">The item to be added to the batch queue for it to be processed</param>
        public void AddToBatch(T item)
        {
            ThrowIfDisposed(nameof(Batcher<T>));
            m_operations.Enqueue(item);
        }

        /// <summary>
        /// Flushes all remaining items of the batch and disposes the resources
        /// </summary>
        public void FlushAndDispose()
        {
            // The flag must be set before Dispose, because OnDispose reads it.
            m_flushOnDispose = true;
            Dispose();
        }

        private Task StartBatchProcessing(CancellationToken disposeToken)
        {
            return BatchProcessing(disposeToken).OnException(e =>
            {
                // After a failure the loop restarts with the same token and replaces m_batch, so
                // OnDispose waits on the newest task. Cancellation or disposal ends the chain
                // instead.
                if (e is TaskCanceledException || IsDisposed) return;
                Logger.Warning?.Trace(e, "Error while batch processing...");
                m_batch = StartBatchProcessing(disposeToken);
            });
        }

        private async Task BatchProcessing(CancellationToken disposeToken)
        {
            while (!IsDisposed)
            {
                // This waits out the rest of the interval since the previous batch before waiting
                // for a first item.
                await NextBatchAsync(disposeToken);

                // A new batch always starts with an awaited operation.
                var tempOp = await m_operations.Dequeue().WithCancellation(disposeToken);

                var operations = new List<T> { tempOp };

                // Everything already queued is drained without waiting, so one batch holds all
                // items that arrived during the delay.
                while (m_operations.TryDequeue(out T operation))
                {
                    operations.Add(operation);
                }

                OnBatchCompleted(operations);
            }
        }

        private async Task NextBatchAsync(CancellationToken disposeToken)
        {
            // m_lastProcessing starts at DateTime.MinValue, so the first pass never waits. For
            // example, with a 500 ms interval and the last batch 200 ms ago, timeLeft is 300 ms.
            var time = TimeProvider.Current.UtcNow - m_lastProcessing;
            TimeSpan timeLeft = TimeSpan.Zero;

            if (time < m_minimumUpdateInterval)
            {
                timeLeft = m_minimumUpdateInterval - time;
            }

            if (timeLeft > TimeSpan.Zero)
            {
                await TimeProvider.Current.Delay(timeLeft, disposeToken);
            }

            // The timestamp is taken before the dequeue, so time spent idle waiting for an item
            // counts toward the next interval.
            m_lastProcessing = TimeProvider.Current.UtcNow;
        }
    }

    /// <summary>
    /// Implementation of the Batcher base class that invokes a delegate instead of
    /// user code OnBatchCompleted.
    /// </summary>
    /// <typeparam name="T">Type of the batch items</typeparam>
    public class BatcherWithInvocation<T> : Batcher<T>
    {
        private readonly Action<List<T>> m_batchCompletedHandler;

        /// <summary>
        /// Initializes a new instance of the <see cref="BatcherWithInvocation{T}"/> class.
        /// </summary>
        /// <param name="batchCompletedHandler">The handler invoked when a batch is ready to be processed</param>
        /// <param name="minimumUpdateInterval">For how long do we accumulate items in the batch before being processed</param>
        public BatcherWithInvocation(Action<List<T>> batchCompletedHandler, TimeSpan minimumUpdateInterval) :
            base(minimumUpdateInterval)
        {
            Guard.ArgumentNotNull(batchCompletedHandler, nameof(batchCompletedHandler));
            m_batchCompletedHandler = batchCompletedHandler;
        }

        /// <inheritdoc />
        protected override void OnBatchCompleted(List<T> batch)
        {
            m_batchCompletedHandler.Invoke(batch);
        }
    }
}
