using System;

namespace Lantedor.Archiver.Common.EventArgs
{
    /// <summary>
    /// Groups all the information for the AsyncDatabaseMessageReceived callback.
    /// Contains if the message has been queued or archived.
    /// </summary>
    public class AsyncDatabaseMessageReceivedEventArgs: System.EventArgs
    {
        /// <summary>
        /// The timestamp when the message was created.
        /// </summary>
        public DateTime SendTime { get; set; }

        /// <summary>
        /// The timestamp when the message has been processed.
        /// </summary>
        public DateTime ReadTime { get; set; }

        /// <summary>
        /// The time taken to do the operation on the database.
        /// </summary>
        public int TimeToProcessDatabaseOperationMillis { get; set; }

        /// <summary>
        /// Gets or sets the queue size.
        /// </summary>
        /// <value>The queue size.</value>
        public int QueueSize { get; set; }

        /// <summary>
        /// Gets or sets the consumer message rate.
        /// </summary>
        /// <value>The consumer message rate.</value>
        public float ConsumerMessageRate { get; set; }

        /// <summary>
        /// Gets or sets the producer message rate.
        /// </summary>
        /// <value>The producer message rate.</value>
        public float ProducerMessageRate { get; set; }
    }
}
