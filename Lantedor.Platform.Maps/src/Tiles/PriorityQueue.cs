using System.Collections.Generic;

namespace Lantedor.Platform.Maps.Tiles
{
    /// <summary>
    /// A priority queue object to manager items to work on and
    /// respect the order of priority.
    /// </summary>
    public class PriorityQueue<T>
    {
        /// <summary>
        /// The list of priority-queue sorted by priority.
        /// </summary>
        private Dictionary<QueuePriorities, Queue<T>> m_priorityQueue;

        /// <summary>
        /// Static, so every queue instance of the same T shares one lock; this serializes unrelated
        /// queues but stays correct.
        /// </summary>
        private static readonly object m_sync = new object();
        /// <summary>
        /// Total across the three queues, kept alongside them under the lock so Count and IsEmpty
        /// do not need to sum.
        /// </summary>
        private int m_queueSize;

        /// <summary>
        /// Retreive the number of elements currently in the queue
        /// </summary>
        public int Count
        {
            get
            {
                lock (m_sync)
                {
                    return m_queueSize;
                }
            }
        }

        /// <summary>
        /// The constructor
        /// </summary>
        public PriorityQueue()
        {
            // All three priorities are pre-created, so Enqueue and Dequeue can index the
            // dictionary without a missing-key check.
            m_priorityQueue = new Dictionary<QueuePriorities, Queue<T>>();
            m_priorityQueue.Add(QueuePriorities.Expedite, new Queue<T>());
            m_priorityQueue.Add(QueuePriorities.Standard, new Queue<T>());
            m_priorityQueue.Add(QueuePriorities.Low, new Queue<T>());
        }

        /// <summary>
        /// Removes the next highest priority item from the queue and returns it to the caller.
        /// </summary>
        /// <returns>The object with the highest priority.</returns>
        public T Dequeue()
        {
            lock (m_sync)
            {
                // Expedite drains fully before Standard, and Standard before Low, so lower
                // priorities can starve under steady higher-priority load.
                if (m_priorityQueue[QueuePriorities.Expedite].Count > 0)
                {
                    m_queueSize--;
                    return m_priorityQueue[QueuePriorities.Expedite].Dequeue();
                }
                else if (m_priorityQueue[QueuePriorities.Standard].Count > 0)
                {
                    m_queueSize--;
                    return m_priorityQueue[QueuePriorities.Standard].Dequeue();
                }
                else
                {
                    // On an empty queue the count stays at zero and the Low queue's Dequeue throws
                    // InvalidOperationException; callers should check IsEmpty first.
                    if (!IsEmpty())
                        m_queueSize--;
                    return m_priorityQueue[QueuePriorities.Low].Dequeue();
                }
            }
        }

        /// <summary>
        /// Inserts a new object into the queue based on the provided
        /// priority and places it after all other items with an equal priority.
        /// </summary>
        /// <param name="priority">The priority of this item.</param>
        /// <param name="item">The item to place on the queue.</param>
        public void Enqueue(QueuePriorities priority, T item)
        {
            lock (m_sync)
            {
                m_queueSize++;
                m_priorityQueue[priority].Enqueue(item);
            }
        }

        /// <summary>
        /// Returns true if the queue is empty
        /// </summary>
        /// <returns>True of false</returns>
        public bool IsEmpty()
        {
            lock (m_sync)
            {
                return (m_queueSize == 0);
            }
        }
    }
}
