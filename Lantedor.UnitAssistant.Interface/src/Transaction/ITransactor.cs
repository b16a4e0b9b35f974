namespace Lantedor.UnitAssistant.Interface.Transaction
{
    using global::Lantedor.UnitAssistant.Interface.Command;
    using global::Lantedor.UnitAssistant.Interface.Routables.Messages;

    using System;
    using System.Collections.Generic;
    using System.Threading;
    using System.Threading.Tasks;

    /// <summary>
    /// Runs transactions for the message types listed in SupportedMessages.
    /// </summary>
    public interface ITransactor
    {
        /// <summary>
        /// Raised when a transaction emits progress information.
        /// </summary>
        event EventHandler<TransactionEvent> TransactionProgress;

        /// <summary>
        /// Gets the message types supported by the transactor.
        /// </summary>
        IReadOnlyCollection<string> SupportedMessages { get; }

        /// <summary>
        /// Executes the transaction.
        /// </summary>
        /// <param name="identifier">The transaction message identifier.</param>
        /// <param name="payload">The transaction message payload</param>
        /// <returns>Serialized transaction result.</returns>
        Task<string> ExecuteTransactionAsync(TransactionIdentifier identifier, TransactionPayload payload, CancellationToken ct);
    }
}
