namespace Lantedor.UnitAssistant.Interface.Transaction
{
    using Newtonsoft.Json;

    using System;
    using System.Threading;
    using System.Threading.Tasks;

    /// <summary>
    /// One transaction run on a service.
    /// </summary>
    public interface IServiceTransaction : IDisposable
    {
        /// <summary>
        /// Raised when a transaction emits progress information.
        /// </summary>
        event EventHandler<TransactionEventArgs> TransactionProgress;

        /// <summary>
        /// Executes this instance.
        /// </summary>
        /// <returns>Serialized <see cref="JsonSerializer" /> transaction result.</returns>
        Task<string> ExecuteAsync(CancellationToken ct);
    }
}
