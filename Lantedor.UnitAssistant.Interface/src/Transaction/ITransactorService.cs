/*
 * Transaction service surface that works on serialized strings. Callers begin or cancel a
 * transaction by its serialized identifier, query the supported initialization message versions
 * and initialize. Progress and completion come back through the two events.
 */
namespace Lantedor.UnitAssistant.Interface.Transaction
{
    using global::Lantedor.UnitAssistant.Interface.Services;

    using System;
    using System.Collections.Generic;
    using System.Threading.Tasks;

    public interface ITransactorService
    {
        /// <summary>
        /// Subscribes to the Transaction Service <see cref="TransactionProgress" />
        /// to receive <see cref="TransactionEventArgs" />.
        /// </summary>
        event EventHandler<TransactionEventArgs> TransactionProgress;

        event EventHandler<TransactionEventArgs> TransactionComplete;

        /// <summary>
        /// Returns a plain Task, so the transaction's result arrives through TransactionComplete
        /// rather than as a return value.
        /// </summary>
        Task BeginTransactionAsync(string serializedTransactionIdentifier, string serializedTransactionPayload);

        Task CancelTransactionAsync(string serializedTransactionIdentifier);

        Task<IReadOnlyCollection<string>> GetSupportedInitializationMessageVersionsAsync();

        Task<string> InitializeAsync(string serializedRequest);
    }
}
