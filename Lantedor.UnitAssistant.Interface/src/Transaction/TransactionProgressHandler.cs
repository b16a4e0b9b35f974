namespace Lantedor.UnitAssistant.Interface.Transaction
{
    using System;
    using Command;
    using Newtonsoft.Json;

    /// <summary>
    /// The default transaction progress handler.
    /// </summary>
    public class TransactionProgressHandler : IProgress<IMessage>
    {
        /// <summary>
        /// May be null; Report then does nothing.
        /// </summary>
        private readonly IProgress<TransactionEvent> m_progress;
        private readonly TransactionIdentifier m_transactionIdentifier;

        /// <summary>
        /// Create a new instance of the transaction progress handler.
        /// </summary>
        /// <param name="progress">The transaction progress event carrier.</param>
        /// <param name="transactionIdentifier">The transaction unique identifier.</param>
        public TransactionProgressHandler(IProgress<TransactionEvent> progress, TransactionIdentifier transactionIdentifier)
        {
            m_progress = progress;
            m_transactionIdentifier = transactionIdentifier;
        }

        /// <inheritdoc />
        public void Report(IMessage value)
        {
            // Every message is serialized to JSON and tagged with this handler's transaction, so
            // listeners can route events per transaction.
            m_progress?.Report(new TransactionEvent(m_transactionIdentifier, JsonConvert.SerializeObject(value)));
        }
    }
}
